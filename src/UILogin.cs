/*
 * Login reward window that also advertises VIP. OnLoad checks the saved login data for the sign
 * reward. The first OnShow wires the claim, help and VIP buttons, places them and fills the VIP
 * hint through OpenVip; later shows only refresh the gap text for non-VIP players. Btn claims the
 * reward and saves, and once it is claimed it closes the window; VipSystem calls OpenVip and
 * RefleshVipGap when spending changes.
 */
using System;
using UnityEngine;

public class UILogin : UIBase
{
    public UISignReward signReward;              //登录奖励

    public UILabel btnContent;

    bool isCached;
    public bool isRewarded { get { return signReward.isGeted; } }

    Transform btn_get_trans;
    public override void OnLoad()
    {
        base.OnLoad();
        LoginSave data = Save.GetLoginData();
        signReward.Check(data);
    }

    public UILabel hintContent;
    /// <summary>
    /// Hint formats shared by every instance, parsed once from Config.VipLoginHint.
    /// </summary>
    static string haveVipFormat;
    static string NotPayYetFormat;
    static string WillBeVIPFormat;

    public UIButton btn_vip;

    public override void OnShow()
    {
        base.OnShow();
        if (!isCached)
        {
            isCached = true;
            signReward.Load();
            if (btn_get_trans == null)
            {
                btn_get_trans = transform.Find("Btn_Get");
            }
            UIButton btn_get = btn_get_trans.GetComponent<UIButton>();
            EventDelegate.Add(btn_get.onClick, Btn);
            UpdateBtnText();

            GameObject btn_help = transform.Find("Btn_Help").gameObject;
            UIEventListener.Get(btn_help).onClick += delegate(GameObject button)
            {
                InfoPopControl.instance.Pop(InfoPopType.VIPInstruction);
            };



            if (btn_vip != null)
            {//特惠通用充值框
                EventDelegate.Add(btn_vip.onClick, delegate()
                {
                    WindowPop.instance.PopOut();
                    GameObject go = UIManager.GetUI<UIExchange>().gameObject;
                    WindowPop.instance.PopIn(go);
                });
            }


            signReward.ShowVipSigns();
            bool isVip = VipSystem.isVipNow;
            // Without VIP, the two buttons are placed 160 units either side of the claim button's
            // original spot.
            if (!isVip)
            {
                Vector3 origin = btn_get_trans.localPosition;
                btn_vip.transform.localPosition = origin + Vector3.right * -160;
                btn_get_trans.localPosition = origin + Vector3.right * 160;
            }
            OpenVip(isVip);
        }
        else if (!VipSystem.isVipNow)
        {
            RefleshVipGap();
        }
    }

    void GetVip()
    {
        OpenVip(true);
    }

    void RemoveVipBtn()
    {
        if (btn_vip != null)
        {
            Destroy(btn_vip.gameObject);
            btn_vip = null;
            // With the VIP button gone, the claim button is centered by setting its x to 0.
            if (btn_get_trans == null)
            {
                btn_get_trans = transform.Find("Btn_Get");
            }
            Vector3 origin = btn_get_trans.localPosition;
            origin.x = 0;
            btn_get_trans.localPosition = origin;
        }
    }

    public void OpenVip(bool isVip)
    {
        if (isVip)
        {
            RemoveVipBtn();
        }
        // Parsed only while the not-paid format is empty. The hint must split on ':' into at least
        // three parts, in the order not paid, VIP, about to be VIP, or the formats stay unset.
        if (string.IsNullOrEmpty(NotPayYetFormat))
        {
            string[] texts = Config.VipLoginHint.Split(':');
            if (texts.Length >= 3)
            {
                NotPayYetFormat = texts[0];
                haveVipFormat = texts[1];
                WillBeVIPFormat = texts[2];
            }
        }
        string text = string.Empty;
        if (!isVip)
        {
            Vip next = VipSystem.instance.nextVip;
            float cost = Save.GetPackData().rmb;

            // A player who has paid sees the remaining gap; for example, a 30 threshold with 12
            // paid shows 18.
            bool payed = cost > 0;
            if (payed)
            {
                text = string.Format(WillBeVIPFormat, next.VipCost - cost, next.VipBonusTimes);
            }
            else
            {
                text = string.Format(NotPayYetFormat, next.VipCost, next.VipBonusTimes);
            }
        }
        else
        {
            Vip vip = VipSystem.instance.GetCupVip();
            text = string.Format(haveVipFormat, vip.VipBonusTimes);
        }
        hintContent.text = text;
    }

    public void RefleshVipGap()
    {
        Vip next = VipSystem.instance.nextVip;
        float cost = Save.GetPackData().rmb;
        // Uses the formats OpenVip parsed; with nothing paid the gap equals the full cost, so the
        // same numbers suit both formats.
        string text = string.Format(cost > 0 ? WillBeVIPFormat : NotPayYetFormat, next.VipCost - cost, next.VipBonusTimes);
        hintContent.text = text;
    }

    void UpdateBtnText()
    {
        if (isRewarded)
        {
            btnContent.text = "关闭";
        }
    }

    public void Btn()
    {
        // The first press claims the reward; once it is taken, the button closes the window.
        if (isRewarded)
        {
            AudioManager.Instance.PlayAudio(201);
            UIGlobal.PopOut();
        }
        else
        {
            AudioManager.Instance.PlayAudio(221);
            UIseLoader.SendTongJi("DengLuJiangLi");
            signReward.Geted();
            UpdateBtnText();
            Save.SaveData();
        }
    }
}
