/*
 * Groups several AudioPoolClip entries and plays one of them, picked at random on each call,
 * through that entry's own play methods. The chosen entry is kept so CurrentClip can report it
 * while it sounds, and the source it returns is stored for the inherited Stop, IsPlaying and
 * Pitch.
 */
using UnityEngine;
using Canvas = UnityEngine.Canvas;
using System;
using UnityEngine.Audio;
using UnityEngine.Serialization;

[System.Serializable]
public class AudioPoolRandomClip : BaseAudioPoolClip
{
    public AudioMixerGroup m_AudioMixerGroup;

    public AudioPoolClip[] m_Clips;

    AudioPoolClip m_CurrentClip;

    /// <summary>
    /// Reports the first entry's clip length, whichever entry plays.
    /// </summary>
    public float Length
    {
        get
        {
            if (m_Clips != null && m_Clips.Length > 0)
            {
                return m_Clips[0].m_Clip.length;
            }

            return 0f;
        }
    }

    public AudioPoolClip CurrentClip
    {
        get
        {
            if (m_CurrentClip != null && m_CurrentClip.IsPlaying())
            {
                return m_CurrentClip;
            }

            return null;
        }
    }

    /// <summary>
    /// Passing this group down makes it override each entry's own group, since an entry falls back
    /// to its own group only when given null.
    /// </summary>
    public AudioSource PlayClip(AudioSource lAudioSource = null, AudioMixerGroup lMixerGroup = null)
    {
        if (m_Clips != null && m_Clips.Length > 0)
        {
            if (lMixerGroup == null && m_AudioMixerGroup != null)
            {
                lMixerGroup = m_AudioMixerGroup;
            }

            // Random.Range with int bounds excludes the maximum, so three entries give index 0, 1
            // or 2.
            m_CurrentClip = m_Clips[UnityEngine.Random.Range(0, m_Clips.Length)];

            return m_AudioSource = m_CurrentClip.PlayClip(lAudioSource, lMixerGroup);
        }

        return null;
    }

    public AudioSource PlayClipTimed(float lTime, AudioSource lAudioSource = null, AudioMixerGroup lMixerGroup = null)
    {
        if (m_Clips != null && m_Clips.Length > 0)
        {
            if (lMixerGroup == null && m_AudioMixerGroup != null)
            {
                lMixerGroup = m_AudioMixerGroup;
            }

            m_CurrentClip = m_Clips[UnityEngine.Random.Range(0, m_Clips.Length)];

            return m_AudioSource = m_CurrentClip.PlayClipTimed(lTime, lAudioSource, lMixerGroup);
        }

        return null;
    }

    /// <summary>
    /// Picks independently and does not change m_CurrentClip.
    /// </summary>
    public AudioPoolClip GetClip()
    {
        if (m_Clips != null && m_Clips.Length > 0)
        {
            return m_Clips[UnityEngine.Random.Range(0, m_Clips.Length)];
        }

        return null;
    }
}
