/*
 * On click, fetches or builds the UI named in the field and pushes it onto the popup stack.
 */
using UnityEngine;

/// <summary>
/// 点击弹出一个界面（设置、客服、退出）
/// </summary>
public class UIPopupButton : MonoBehaviour
{
    public string ui;

    void OnClick()
    {
        WindowPop.instance.PopIn(UIManager.GetUIObject(ui).gameObject);
    }
}
