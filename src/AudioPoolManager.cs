/*
 * Keeps a fixed pool of AudioSources created in Awake and plays clips on whichever one is idle.
 * FindAudioSource marks a chosen source as reserved, and PlayClip clears that mark once the source
 * starts playing, so a source waiting out a delay in the timed queue is not handed to another
 * request. Update counts down the queued entries and plays them, and Pause and UnPause act on
 * pooled sources only.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Audio;



public class AudioPoolManager : SingletonMonoBehaviour<AudioPoolManager>
{
    [SerializeField]
    int m_PreLoatCount = 16;

    public Transform m_PositionTracking;

    List<AudioSource> m_AudiosSourceStack;
    /// <summary>
    /// Sources handed out by FindAudioSource but not yet started; PlayClip removes them.
    /// </summary>
    List<AudioSource> m_ReservedAudiosSourceStack;

    List<AudioPoolClipTimed> m_TimedAudio;


    /// <summary>
    /// Filled by Pause with the sources it paused, so UnPause resumes only those and not sources
    /// that were already idle.
    /// </summary>
    List<AudioSource> m_RestoreOnUnpause;

    AudioListener m_Listener;

    public override void Awake()
    {
        base.Awake();

        m_ReservedAudiosSourceStack = new List<AudioSource>();



        AudioSource lSource = null;

        m_Transform = transform;

        m_Listener = GetComponentInChildren<AudioListener>();

        m_AudiosSourceStack = new List<AudioSource>();
        for (int l = 0; l < m_PreLoatCount; l ++)
        {
            GameObject lAudioSourceObject = new GameObject();
            lAudioSourceObject.name = string.Format("PickupAudio {0}", l + 1);
            lSource = (lAudioSourceObject.AddComponent<AudioSource>());
            lSource.bypassEffects = true;
            lSource.bypassListenerEffects = true;
            lSource.spatialBlend = 0;

            Generic.ObjectAttach(lAudioSourceObject.transform, m_Transform);

            m_AudiosSourceStack.Add(lSource);
        }

        m_TimedAudio = new List<AudioPoolClipTimed>();
    }

    private void Update()
    {
        if (m_TimedAudio.Count > 0)
        {
            // Walks backwards so RemoveAt does not shift an unvisited entry into the current
            // index. Timers fall by scaled Time.deltaTime, so a 0.5 second delay at 60 frames per
            // second fires after about 30 frames.
            for (int l = m_TimedAudio.Count - 1; l >= 0; l --)
            {
                m_TimedAudio[l].m_Time -= Time.deltaTime;
                if (m_TimedAudio[l].m_Time <= 0f)
                {
                    // An entry queued while the pool was exhausted holds a null source, so
                    // PlayClip looks for a free source again at play time.
                    PlayClip(m_TimedAudio[l].m_AudioPoolClip, m_TimedAudio[l].m_AudioSource, m_TimedAudio[l].m_AudioMixerGroup);
                    m_TimedAudio.RemoveAt(l);
                }
             }
        }

        if (m_PositionTracking != null)
        {
            m_Transform.position = m_PositionTracking.position;
        }
    }

    public AudioSource PlayClipTimed(AudioPoolClip lPoolClip, AudioSource lAudioSource, AudioMixerGroup lMixerGroup, float lTime)
    {
        // The source is reserved now rather than when the delay ends, so it stays held for the
        // whole wait.
        if (lAudioSource == null)
        {
            lAudioSource = FindAudioSource();
        }

        m_TimedAudio.Add(new AudioPoolClipTimed(lPoolClip, lAudioSource, lMixerGroup, lTime));

        return lAudioSource;
    }

    public AudioSource PlayClip(AudioPoolClip lPoolClip, AudioSource lAudioSource, AudioMixerGroup lMixerGroup)
    {
        return PlayClip(lPoolClip.m_Clip, lPoolClip.m_Volume, lPoolClip.m_Pitch, lPoolClip.m_Loop, lAudioSource, lMixerGroup);
    }

    public AudioSource PlayClip(AudioClip lClip, float lVolume, float lPitch, bool lLoop, AudioSource lAudioSource, AudioMixerGroup lMixerGroup)
    {
        if (lAudioSource == null)
        {
            lAudioSource = FindAudioSource();
        }

        if (lAudioSource != null)
        {
            Debug.LogFormat("Playing {0} on {1} with pitch {2}", lClip.name, lAudioSource.name, lPitch);

            lAudioSource.clip = lClip;
            lAudioSource.pitch = lPitch;
            lAudioSource.loop = lLoop;
            lAudioSource.volume = lVolume;
            lAudioSource.outputAudioMixerGroup = lMixerGroup != null ? lMixerGroup : null;
            lAudioSource.Play();

            // Ends the reservation made by FindAudioSource; a caller-supplied source that was
            // never reserved is unaffected.
            if (m_ReservedAudiosSourceStack.Contains(lAudioSource))
            {
                m_ReservedAudiosSourceStack.Remove(lAudioSource);
            }
        }

        return lAudioSource;
    }

    /// <summary>
    /// Returns the first pooled source that is neither playing nor reserved and reserves it, or
    /// null when none is free.
    /// </summary>
    AudioSource FindAudioSource()
    {
        if (m_ReservedAudiosSourceStack != null)
        {
            for (int l = 0; l < m_AudiosSourceStack.Count; l++)
            {
                if (m_AudiosSourceStack[l].isPlaying == false && m_ReservedAudiosSourceStack.Contains(m_AudiosSourceStack[l]) == false)
                {
                    m_ReservedAudiosSourceStack.Add(m_AudiosSourceStack[l]);
                    return m_AudiosSourceStack[l];
                }
            }
        }


        return null;
    }



    public void Pause()
    {
        // A new list is made on each call, and only sources playing at this moment are recorded.
        m_RestoreOnUnpause = new List<AudioSource>();

        for (int l = 0; l < m_AudiosSourceStack.Count; l++)
        {
            if (m_AudiosSourceStack[l].isPlaying)
            {
                m_AudiosSourceStack[l].Pause();

                m_RestoreOnUnpause.Add(m_AudiosSourceStack[l]);
            }
        }
    }

    public void UnPause()
    {
        if (m_RestoreOnUnpause != null)
        {
            for (int l = 0; l < m_RestoreOnUnpause.Count; l++)
            {
                m_RestoreOnUnpause[l].UnPause();
            }

            m_RestoreOnUnpause.Clear();
        }
    }

    /// <summary>
    /// One pending delayed play: the clip, the source reserved for it (possibly null), the mixer
    /// group and the seconds left.
    /// </summary>
    protected class AudioPoolClipTimed
    {
        public AudioPoolClip m_AudioPoolClip;
        public float m_Time;
        public AudioSource m_AudioSource;
        public AudioMixerGroup m_AudioMixerGroup;

        public AudioPoolClipTimed(AudioPoolClip lAudioPoolClip, AudioSource lAudioSource, AudioMixerGroup lMixerGroup, float lTime)
        {
            m_AudioPoolClip = lAudioPoolClip;
            m_Time = lTime;
            m_AudioSource = lAudioSource;
            m_AudioMixerGroup = lMixerGroup;
        }
    }
}
