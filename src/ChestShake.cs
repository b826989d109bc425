/*
 * Jitters a transform for a fixed time. Turning enabled on saves the current local position and
 * resets the elapsed time. Each Update while shaking puts the transform at that origin plus a
 * random x and y offset of up to px either way. Once the elapsed time reaches the limit, or Stop
 * is called, the origin is restored. The caller has to call Update every frame.
 */
using UnityEngine;

/// <summary>
/// 宝箱抖动：打开之前隔一会儿抖一下
/// </summary>
public class ChestShake
{
    private Transform target;
    private float time;
    private float px;
    private float past;
    private Vector3 origin;
    private bool isShaking;

    public bool enabled
    {
        get { return isShaking; }
        set
        {
            // The origin is captured only on an off-to-on change, so enabling again mid-shake does
            // not save a jittered position.
            if (value && !isShaking)
            {
                origin = target.localPosition;
                past = 0f;
            }
            else if (!value && isShaking)
            {
                target.localPosition = origin;
            }
            isShaking = value;
        }
    }

    public ChestShake(Transform target, float time, float px)
    {
        this.target = target;
        this.time = time;
        this.px = px;
    }

    public void Update()
    {
        if (!isShaking)
        {
            return;
        }
        past += Time.deltaTime;
        // With time 0.5 and 0.2-second frames, the third frame reaches 0.6, restores the origin
        // and stops.
        if (past >= time)
        {
            enabled = false;
            return;
        }
        Vector3 pos = origin;
        pos.x += Random.Range(-px, px);
        pos.y += Random.Range(-px, px);
        target.localPosition = pos;
    }

    public void Stop()
    {
        enabled = false;
    }
}
