/*
 * Support popup that shows an instruction text, read once from a MainConfig row, and resets its
 * scroll each time it is enabled. It passes the entered code to GiftBagManager.DoGiveBag and saves
 * the input value whenever the popup is disabled.
 */
using UnityEngine;
using Sunny;

/// <summary>
/// 客服支持界面
/// </summary>
class UIKeFuPopup : UIPopup
{
    public UIPanel panel;
    public UIInput input;
    public UILabel content;
    private Vector3 srcPos;

    public override void OnLoad()
    {
        base.OnLoad();
        srcPos = panel.transform.localPosition;
    }

    bool isCached = false;

    void OnEnable()
    {
        // Resets only when the view has been scrolled vertically.
        if (panel.clipOffset.y!=0)
        {
            panel.clipOffset = Vector2.zero;
            panel.transform.localPosition = srcPos;           
        }

        //联系客服说明的读取
        if (!isCached)
        {
            isCached = true;
            MainConfig mc = CsvTable<MainConfig>.GetRow(48);
            // Literal backslash-n pairs in the table text become line breaks.
            content.text = mc.StrValue.Replace("\\n", "\n");
        }
    }

    public void GetGift()
    {
        GiftBagManager.DoGiveBag(input.value);
    }

    void OnDisable()
    {
        input.SaveValue();
    }

    /// <summary>
    /// 数据清理
    /// </summary>
    public void Clear()
    {
        input.value = string.Empty;
    }
}
