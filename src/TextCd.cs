/*
 * Counts down whole seconds on a label and, within each second, scales the label from fromScale to
 * toScale. It is a plain class, so the owner must call Update every frame. The finished event
 * fires once, when the count reaches zero.
 */
using System;
using UnityEngine;

/// <summary>
/// 文字倒计时：每一秒数字从 fromScale 变到 toScale
/// </summary>
public class TextCd
{
    private UILabel label;
    private Vector3 fromScale;
    private Vector3 toScale;
    private float left;
    private bool isPlaying;
    private bool isPaused;

    public event Action finished;

    public TextCd(UILabel label, Vector3 fromScale, Vector3 toScale)
    {
        this.label = label;
        this.fromScale = fromScale;
        this.toScale = toScale;
    }

    public void Play(int seconds)
    {
        left = seconds;
        isPlaying = true;
        isPaused = false;
        Show();
    }

    public void Pause(bool value)
    {
        isPaused = value;
    }

    public void Stop()
    {
        isPlaying = false;
    }

    public void Update()
    {
        if (!isPlaying || isPaused)
        {
            return;
        }
        left -= RealTime.deltaTime;
        if (left <= 0f)
        {
            left = 0f;
            isPlaying = false;
            Show();
            if (finished != null)
            {
                finished();
            }
            return;
        }
        Show();
    }

    private void Show()
    {
        int seconds = Mathf.CeilToInt(left);
        label.text = seconds.ToString();
        // 这一秒过去了多少
        float t = seconds - left;
        label.transform.localScale = Vector3.Lerp(fromScale, toScale, t);
    }
}
