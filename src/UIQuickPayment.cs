/*
 * Quick purchase popup. Set fills the icon, the amount, the currency label and the store id; the
 * Ok button buys that id through UIStore, and on success the store's deal event closes the popup
 * and raises paySuccess. While shown over the game UI it calls pause(true), and closing, disabling
 * or a finished deal each call pause(false).
 */
using System;
using Sunny;
using UnityEngine;

/// <summary>
/// 快捷支付（购买）
/// </summary>
public class UIQuickPayment : UIPopup
{
    public UISprite icon;
    public UILabel count;
    //coin cost
    public UILabel itemNameLabel;

    public event Action paySuccess;

    public override void OnLoad()
    {
        base.OnLoad();
        closed += delegate()
        {
            pause(false);
        };
        // The Ok button is found by its child name.
        UIButton okButton = transform.FindChild("Ok").GetComponent<UIButton>();
        EventDelegate.Add(okButton.onClick, Purchase);
        store = UIManager.GetUI<UIStore>();
        this.store.dealSuccess += store_dealSuccess;
    }

    /// <summary>
    /// Assigned by the caller; it is invoked on show, on close, on disable and after each deal.
    /// </summary>
    public Action<bool> pause;

    public override void OnShow()
    {
        base.OnShow();
        if (UIManager.GetUI<UIGame>().InShowing()) pause(true);
    }

    void OnEnable()
    {
        // The hint object is shown only while the pack data's isFirstExchange flag is set.
        hint.SetActive(Save.GetPackData().isFirstExchange);
    }



    private UIStore store;

    void store_dealSuccess(bool success,int id)
    {
        //否则，就是死了
        if (!this.InShowing())
        {
            return;
        }

        if (success)
        {
            // Success is logged in both cases; the message differs only by whether the returned id
            // matches this popup's id.
            ToolLog.LogError(LogUser.All, (this.id == id) ? "快捷支付成功" : "快捷支付失败");
            WindowPop.instance.PopOut();
            if(paySuccess!=null)
                paySuccess();
        }
        else
        {
            WindowPop.instance.PopOut();
        }

        pause(false);
    }

    /// <summary>
    /// -1 until Set supplies a store id.
    /// </summary>
    private int id = -1;

    /// <summary>
    /// 直接购买
    /// </summary>
    private void Purchase()
    {
        store.Item_buy(this.id,false);
    }

    void OnDisable()
    {
        pause(false);
    }

    /// <summary>
    /// 快捷兑换设置
    /// </summary>
    /// <param name="costType"></param>
    /// <param name="imgName"></param>
    /// <param name="count"></param>
    /// <param name="id"></param>
    public void Set(MoneyType costType, string imgName, string count, int id)
    {
        icon.spriteName = imgName;
        this.count.text = count;
        // The currency label is chosen by whether the cost type is Coin.
        this.itemNameLabel.text = costType == MoneyType.Coin ? "金币" : "钻石";
        this.id = id;
    }

	/// <summary>
	/// 节点显示
	/// </summary>
	public GameObject hint;
}
