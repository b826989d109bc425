/*
 * Fail resets the step to 0 and calls Begin. Each Begin increments the step and starts a coroutine
 * bound to that step number. One frame later the coroutine shows step 1, the revive screen, step
 * 2, the gift-pay popup, or step 3, the fail guide. Step 4 and later go to the car trial popup or
 * the fail settlement.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 比赛失败后的步骤：复活 → 礼包 → 失败引导 → 试驾或者失败结算。
/// 每一步关闭时调用 Begin()，下一帧进入下一步
/// </summary>
public class MPControl : MonoBehaviour
{
    private const string ReviveHint = "立即复活，继续比赛！";

    public static MPControl instance;

    private int step;
    private UIRevive revive;

    void Awake()
    {
        instance = this;
    }

    // 比赛失败
    public void Fail()
    {
        step = 0;
        Begin();
    }

    public void Begin()
    {
        step++;
        // The step is passed by value, so later increments do not change which screen this
        // coroutine shows.
        StartCoroutine(Next(step));
    }

    private IEnumerator Next(int now)
    {
        yield return null;
        switch (now)
        {
            case 1:
                // The revive UI is fetched and subscribed only once, so repeated failures do not
                // stack ReviveHide handlers.
                if (revive == null)
                {
                    revive = UIManager.GetUI<UIRevive>();
                    revive.hide += ReviveHide;
                }
                revive.Preset(ReviveHint, Config.ReviveRmb);
                revive.Show();
                break;
            case 2:
                WindowPop.instance.PopIn(UIManager.GetUI<UIGiftPay>().gameObject);
                break;
            case 3:
                WindowPop.instance.PopIn(UIManager.GetUI<UIFailGuide>().gameObject);
                break;
            default:
                CarTrialControl trial = CarTrialControl.instance;
                if (trial.OnFail(RaceLevel.instance.id))
                {
                    trial.Popup();
                }
                else
                {
                    ResultControl.instance.ShowFail();
                }
                break;
        }
    }

    private void ReviveHide()
    {
        revive.Hide();
        // After a revive the chain stops here; otherwise it moves on to step 2.
        if (!GKManager.isRevived)
        {
            Begin();
        }
    }
}
