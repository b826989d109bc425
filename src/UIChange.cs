/*
 * Keeps at most one main UI shown. ChangeTo fetches the named UI through UIManager, hides the
 * current one and shows the new one, and it ignores a request for the UI already shown. JumpTo
 * first ends the result screen and resets the top bar. LoadAys shows the loading screen and runs
 * the callback a frame later. DirectShow toggles a UI without touching the current one.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 界面切换：同一时间只有一个主界面
/// </summary>
public class UIChange : MonoBehaviour
{
    public static UIChange instance;

    private UIBase current;

    void Awake()
    {
        instance = this;
    }

    public void ChangeTo(string ui)
    {
        UIBase next = UIManager.GetUIObject("UI" + ui);
        if (current == next)
        {
            return;
        }
        Leave();
        current = next;
        next.Show();
    }

    // 离开结算，回到大厅的界面
    public void JumpTo(string ui)
    {
        ResultControl.instance.SettleFinished();
        UIManager.GetUI<UITop>().EnterMain(false);
        ChangeTo(ui);
    }

    // 离开当前界面（进入比赛）
    public void Leave()
    {
        if (current != null)
        {
            current.Hide();
            current = null;
        }
    }

    // 显示载入界面，下一帧执行
    public void LoadAys(Action callback)
    {
        UILoading loading = UIManager.GetUI<UILoading>();
        loading.Show();
        StartCoroutine(Load(loading, callback));
    }

    private IEnumerator Load(UILoading loading, Action callback)
    {
        yield return null;
        callback();
        loading.Hide();
    }

    public static void DirectShow(string ui, bool isShow)
    {
        UIBase target = UIManager.GetUIObject("UI" + ui);
        if (isShow)
        {
            target.Show();
        }
        else
        {
            target.Hide();
        }
    }
}
