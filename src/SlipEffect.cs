/*
 * Slides several transforms out and back as one. Begin hands over the parts and a callback, and
 * PingPong starts moving them toward their offsets over duration seconds. At the turning point the
 * callback fires and the parts slide back to their origins. SlipData.Init must run first so that
 * each part has stored its resting local position.
 */
using System;
using UnityEngine;

/// <summary>
/// 切换女孩时各部分滑出再滑回，转折时回调
/// </summary>
public class SlipEffect : MonoBehaviour
{
    public static SlipEffect instance;

    public float duration = 0.2f;

    private SlipData[] parts;
    private Action onFinished;
    private float past;
    // 1 滑出，-1 滑回，0 停止
    private int dir;

    void Awake()
    {
        instance = this;
    }

    public void Begin(SlipData[] parts, Action onFinished)
    {
        this.parts = parts;
        this.onFinished = onFinished;
    }

    public void PingPong()
    {
        dir = 1;
    }

    public void Stop()
    {
        dir = 0;
        past = 0f;
        Place(0f);
    }

    void Update()
    {
        if (dir == 0)
        {
            return;
        }
        // Example with duration 0.2: past climbs to 0.2, then dir flips and the callback fires,
        // and past falls back to 0; Place gets past/duration, which is 1 at the turn and 0 at
        // rest.
        past += dir * Time.deltaTime;
        if (dir == 1 && past >= duration)
        {
            past = duration;
            dir = -1;
            if (onFinished != null)
            {
                onFinished();
            }
        }
        else if (dir == -1 && past <= 0f)
        {
            past = 0f;
            dir = 0;
        }
        Place(past / duration);
    }

    private void Place(float t)
    {
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].Place(t);
        }
    }
}

[Serializable]
public class SlipData
{
    public Transform target;
    public Vector3 offset;

    private Vector3 origin;

    public void Init()
    {
        origin = target.localPosition;
    }

    public void Place(float t)
    {
        target.localPosition = origin + offset * t;
    }
}
