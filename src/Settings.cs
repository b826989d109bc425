/*
 * Saved player options: sound, handedness mode, vibration and push notifications, plus a
 * first-play flag.
 */
using UnityEngine;
using Sunny;

public class Settings : SaveBase
{
    public bool firstPlay = true;

    /// <summary>
    /// Returns true on the first read while firstPlay is set and clears it in the same call; later
    /// reads return false unless firstPlay is set again.
    /// </summary>
    public bool isFirstPlay
    {
        get
        {
            if (firstPlay)
            {
                firstPlay = false;
                return true;
            }
            else
            {
                return firstPlay;
            }
        }
    }

    public bool isVoiceOn = true;
    public int operateMode = 1;
    public bool isVibOn = true;

    /// <summary>
    /// 是否开启推送
    /// </summary>
    public bool isNotifyOn = true;

}
