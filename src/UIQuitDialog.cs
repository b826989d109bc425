/*
 * Quit confirmation. Its Yes button quits the application directly, or, when Pay.IsYDJD is set,
 * closes the top popup and hands the exit to CmBillingAndroid's ExitWithUI.
 */
using UnityEngine;

public class UIQuitDialog : UIPopup
{

    public override void OnLoad()
    {
        base.OnLoad();
        UIButton btnQuit = transform.Find("Yes").GetComponent<UIButton>();
        EventDelegate.Add(btnQuit.onClick, () =>
        {
            if (!Pay.IsYDJD)
                Application.Quit();
            else
            {
                WindowPop.instance.PopOut();
                CmBillingAndroid.Instance.ExitWithUI();
            }
        });
    }
}
