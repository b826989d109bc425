/*
 * Accumulates Time.deltaTime. isDone returns true once the total reaches the duration and then
 * restarts from zero, so calling it every frame fires periodically.
 */
using UnityEngine;

/// <summary>
/// 计时器：到时间返回真并重新计时
/// </summary>
public class Clock
{
    private float past;

    public bool isDone(ref float duration)
    {
        past += Time.deltaTime;
        if (past >= duration)
        {
            // Overshoot is dropped: with duration 1 and 0.6-second frames the second call returns
            // true and the extra 0.2 is lost.
            past = 0f;
            return true;
        }
        return false;
    }

    public void Clear()
    {
        past = 0f;
    }
}
