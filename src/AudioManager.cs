/*
 * Stands in for sound output: PlayAudio logs the audio ID while AudioListener.volume is above
 * zero, and logs nothing when muted.
 */
using UnityEngine;

/// <summary>
/// 音效：这里没有喇叭，打出音效ID
/// </summary>
public class AudioManager
{
    private static AudioManager m_instance = new AudioManager();
    public static AudioManager Instance
    {
        get { return m_instance; }
    }

    public void PlayAudio(int id)
    {
        if (AudioListener.volume > 0f)
        {
            Debug.Log("audio " + id);
        }
    }
}
