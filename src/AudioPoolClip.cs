/*
 * Describes one clip with its playback settings and hands it to the AudioPoolManager singleton,
 * which picks a pooled AudioSource and either plays it at once or queues it for later. The
 * returned source is kept in the inherited field so the base class can stop or query it.
 */
using UnityEngine;
using Canvas = UnityEngine.Canvas;
using System;
using UnityEngine.Audio;
using UnityEngine.Serialization;




[System.Serializable]
public class AudioPoolClip : BaseAudioPoolClip
{
    public AudioClip m_Clip;
    public AudioMixerGroup m_AudioMixerGroup;

    [Range(0, 1f)]
    public float m_Volume = 0.5f;

    [Range(0, 2f)]
    [Tooltip("Default is 1")]
    public float m_Pitch = 1f;

    public bool m_Loop;

    [FormerlySerializedAs("m_delay")]
    public float m_Delay;

    public float Length
    {
        get
        {
            if (m_Clip != null)
            {
                return m_Clip.length;
            }

            return 0f;
        }
    }

    /// <summary>
    /// A mixer group passed by the caller wins, and the clip's own group is used only when none is
    /// passed. Without a clip nothing plays and null is returned.
    /// </summary>
    public AudioSource PlayClip(AudioSource lAudioSource = null, AudioMixerGroup lMixerGroup = null)
    {
        if (m_Clip != null)
        {
            if (lMixerGroup == null && m_AudioMixerGroup != null)
            {
                lMixerGroup = m_AudioMixerGroup;
            }

            // A delayed play stores the reserved source as well, so Stop and
            // IsPlaying on this clip reach the delayed sound.
            if (m_Delay > 0f)
            {
                return m_AudioSource = AudioPoolManager.Instance.PlayClipTimed(this, lAudioSource, lMixerGroup, m_Delay);
            }
            else
            {
                return m_AudioSource = AudioPoolManager.Instance.PlayClip(this, lAudioSource, lMixerGroup);
            }
        }

        return null;
    }

    /// <summary>
    /// Uses lTime and ignores m_Delay, so a clip with m_Delay 0.3 called with lTime 1.0 waits one
    /// second.
    /// </summary>
    public AudioSource PlayClipTimed(float lTime, AudioSource lAudioSource = null, AudioMixerGroup lMixerGroup = null)
    {
        if (m_Clip != null)
        {
            if (lMixerGroup == null && m_AudioMixerGroup != null)
            {
                lMixerGroup = m_AudioMixerGroup;
            }

            return m_AudioSource = AudioPoolManager.Instance.PlayClipTimed(this, lAudioSource, lMixerGroup, lTime);
        }

        return null;
    }
}
