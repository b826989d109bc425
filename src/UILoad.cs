/*
 * StartRefreshLoading runs at most one coroutine at a time on the UIChange instance. The coroutine
 * calls RefreshLoading every 0.5 seconds until it returns false, and then allows a new start.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 载入界面的等待动画：每 0.5 秒刷新一次，直到载入结束
/// </summary>
public static class UILoad
{
    private const float Interval = 0.5f;

    private static bool isRunning;

    public static void StartRefreshLoading()
    {
        if (!isRunning)
        {
            isRunning = true;
            UIChange.instance.StartCoroutine(Refresh());
        }
    }

    private static IEnumerator Refresh()
    {
        UILoading loading = UIManager.GetUI<UILoading>();
        do
        {
            yield return new WaitForSeconds(Interval);
        }
        while (loading.RefreshLoading());
        isRunning = false;
    }
}
