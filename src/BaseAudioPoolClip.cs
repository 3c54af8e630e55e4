/*
 * Holds the AudioSource last returned by a subclass play call and forwards pitch, stop and playing
 * queries to it, treating a null source as silent with pitch 1.
 */
using UnityEngine;
using Canvas = UnityEngine.Canvas;
using System;


[System.Serializable]
public class BaseAudioPoolClip
{
    protected AudioSource m_AudioSource;

    /// <summary>
    /// Setting the pitch before any play call has no effect.
    /// </summary>
    public float Pitch
    {
        get
        {
            if (m_AudioSource != null)
            {
                return m_AudioSource.pitch;
            }

            return 1f;
        }

        set
        {
            if (m_AudioSource != null)
            {
                m_AudioSource.pitch = value;
            }
        }
    }

    public void Stop()
    {
        if (m_AudioSource != null)
        {
            if (m_AudioSource.isPlaying)
            {
                m_AudioSource.Stop();
            }
        }
    }

    public bool IsPlaying()
    {
        if (m_AudioSource == null)
        {
            return false;
        }

        return m_AudioSource.isPlaying;
    }
}
