// Stand-in for the Unity engine's AudioSource (engine not shipped): no sound, but the play state runs on the game clock: isPlaying from Play until the clip's length has passed in unscaled time (at the pitch's rate; a loop until stopped).
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        // Seconds: a voice this close to its end has ended (the game clock is a float that sums 1/60 steps).
        const float k_Epsilon = 0.001f;

        AudioClip m_Clip;
        float m_Volume = 1f;
        float m_Pitch = 1f;

        // The clip's own voice: started (it may still be waiting out a delay), paused, seconds of delay
        // left, seconds into the clip.
        bool m_Started;
        bool m_Paused;
        float m_Delay;
        float m_Position;
        // PlayOneShot voices all run at the same rate, so only the longest matters: its seconds of clip left.
        float m_OneShotLeft;
        // Unscaled time the voices were last brought up to date.
        float m_LastTime;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        /// <summary>0 to 1.</summary>
        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Math.Max(0f, Math.Min(1f, value)); }
        }

        /// <summary>-3 to 3; the clip plays at |pitch| times its rate.</summary>
        public float pitch
        {
            get { return m_Pitch; }
            set
            {
                Advance();
                m_Pitch = Math.Max(-3f, Math.Min(3f, value));
            }
        }

        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public float reverbZoneMix { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>True from Play (its delay included) until the clip has played through, and while a
        /// one-shot plays; false while paused.</summary>
        public bool isPlaying
        {
            get
            {
                Advance();
                return !m_Paused && (m_Started || m_OneShotLeft > 0f);
            }
        }

        /// <summary>Plays the clip from its start; on a paused source, resumes where it paused.</summary>
        public void Play()
        {
            if (m_Paused && m_Started)
            {
                UnPause();
                return;
            }
            StartVoice(0f);
        }

        public void PlayDelayed(float delay)
        {
            StartVoice(delay);
        }

        /// <summary>Plays at the given AudioSettings.dspTime.</summary>
        public void PlayScheduled(double time)
        {
            StartVoice((float)Math.Max(0.0, time - AudioSettings.dspTime));
        }

        /// <summary>Plays the clip once on a voice of its own, leaving clip and the clip's voice alone (on a
        /// paused source it waits for UnPause).</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!CanPlay())
            {
                return;
            }
            Advance();
            m_OneShotLeft = Math.Max(m_OneShotLeft, clip.length);
            Advance();
        }

        public void Stop()
        {
            m_Started = false;
            m_Paused = false;
            m_Delay = 0f;
            m_Position = 0f;
            m_OneShotLeft = 0f;
        }

        public void Pause()
        {
            Advance();
            if (m_Started || m_OneShotLeft > 0f)
            {
                m_Paused = true;
            }
        }

        /// <summary>Resumes where Pause left off.</summary>
        public void UnPause()
        {
            Advance();
            m_Paused = false;
        }

        // Setting enabled: an enabled source with playOnAwake and a clip plays, a disabled one stops. (The
        // engine stand-in tells only MonoBehaviours about their GameObject's activation, so a source whose
        // GameObject is inactive is stopped when it is next looked at, in Advance.)
        internal override void OnEnabledChanged()
        {
            if (!enabled)
            {
                Stop();
            }
            else if (playOnAwake && m_Clip != null && isActiveAndEnabled)
            {
                Play();
            }
        }

        void StartVoice(float lDelay)
        {
            if (m_Clip == null || !CanPlay())
            {
                return;
            }
            Advance();
            m_Started = true;
            m_Paused = false;
            m_Delay = lDelay;
            m_Position = 0f;
            Advance();
        }

        bool CanPlay()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return false;
            }
            return true;
        }

        // Moves the voices on by the unscaled time since the last call, then retires the ones that have
        // reached their end; an inactive or disabled source stops.
        void Advance()
        {
            float lNow = Time.unscaledTime;
            float lElapsed = Math.Max(0f, lNow - m_LastTime);
            m_LastTime = lNow;
            if (!isActiveAndEnabled)
            {
                Stop();
                return;
            }
            if (m_Paused)
            {
                return;
            }
            float lRate = Math.Abs(m_Pitch);
            if (m_Started)
            {
                float lWaited = Math.Min(m_Delay, lElapsed);
                m_Delay = m_Delay - lWaited <= k_Epsilon ? 0f : m_Delay - lWaited;
                m_Position += (lElapsed - lWaited) * lRate;
                float lLength = m_Clip != null ? m_Clip.length : 0f;
                if (loop)
                {
                    if (lLength > 0f)
                    {
                        m_Position %= lLength;
                    }
                }
                else if (m_Delay <= 0f && m_Position >= lLength - k_Epsilon)
                {
                    m_Started = false;
                    m_Position = 0f;
                }
            }
            m_OneShotLeft -= lElapsed * lRate;
            if (m_OneShotLeft <= k_Epsilon)
            {
                m_OneShotLeft = 0f;
            }
        }
    }
}
