/*
 * Plays looping ambient clips with crossfades, and sets music and effects volumes on an audio
 * mixer that are kept in the user's settings. Initialize builds a hidden container object that
 * persists across scenes; it holds a growing pool of AudioSource components and a
 * ControllerUpdater whose frame tick calls Update. PlayAmbient retires the current source into a
 * fading list and starts a pooled one after a half-second delay. Update fades retired sources down
 * and the new one up, and returns silent sources to the pool. Initialize must run before the
 * playback methods, which use the pool, list and container it creates.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Audio;

using ZenveVio;





[CreateAssetMenu(menuName="Controllers/Audio Controller", fileName="AudioControllerNew")]
public class AudioControllerNew : Singleton<AudioControllerNew>
{
    public AudioClip CurrentAudioClip => m_CurrentAmbientSource ? m_CurrentAmbientSource.clip : null;

    [SerializeField]
	private AudioMixer m_AudioMixer = null;
    [SerializeField]
    private AudioMixerGroup m_MixerGroupMusic = null;
    [SerializeField]
    private AudioMixerGroup m_MixerGroupAmbient = null;

    [System.NonSerialized]
	private GameObject m_AudioSourceContainer = null;
    [System.NonSerialized]
    private Stack<AudioSource> m_AudioSourcePool;

    /// <summary>
    /// Sources retired by PlayAmbient, each fading from its volume at retirement down to zero; the
    /// newest is last.
    /// </summary>
    [System.NonSerialized]
    private List<FadingAmbientSource> m_FadingAmbientSources;
    [System.NonSerialized]
    private AudioSource m_CurrentAmbientSource;
    /// <summary>
    /// Seconds since the last PlayAmbient, counted up to PLAY_DELAY, the same delay given to
    /// PlayDelayed, so fades start when playback does.
    /// </summary>
    [System.NonSerialized]
    private float m_CurrentFadeDelayTime;
    [System.NonSerialized]
    private float m_CurrentFadeTime;

    [System.NonSerialized]
    private float m_VolumeMusic = 1f;
    [System.NonSerialized]
    private float m_VolumeSfx = 1f;
    /// <summary>
    /// Fade duration in both directions, and the divisor in Update, so it must stay above zero.
    /// </summary>
    [System.NonSerialized]
    private float m_FadeTime = 1f;

    private const string VOLUME_MUSIC_KEY = "AudioController_VolumeMusic";
    private const string VOLUME_SFX_KEY = "AudioController_VolumeAmbient";

    private const float PLAY_DELAY = 0.5f;





    protected override void Initialize()
	{
        m_AudioSourcePool = new Stack<AudioSource>(8);
        m_FadingAmbientSources = new List<FadingAmbientSource>();
        m_CurrentAmbientSource = null;
        // Starts at the full fade time so no fade-in runs before the first PlayAmbient.
        m_CurrentFadeTime = m_FadeTime;

		// The container must exist before the pool is filled, because each new AudioSource is
		// added as a component on it.
		m_AudioSourceContainer = new GameObject("AudioControllerNew");
        m_AudioSourceContainer.transform.position = Vector3.zero;
        m_AudioSourceContainer.transform.rotation = Quaternion.identity;
        m_AudioSourceContainer.transform.localScale = Vector3.one;
		// Hidden, unsaved and kept across scene loads, so the pooled sources and the update hook
		// live with this controller.
		m_AudioSourceContainer.hideFlags = HideFlags.HideAndDontSave;
		DontDestroyOnLoad(m_AudioSourceContainer);

		var lUpdater = m_AudioSourceContainer.AddComponent<ControllerUpdater>();
		// Hooks Update into the container's frame loop; without it no fade would advance.
		lUpdater.m_UpdateCallback = Update;

        while (m_AudioSourcePool.Count < 8)
        {
            m_AudioSourcePool.Push(NewAudioSource);
        }

        // GetSetting's result picks the stored value or the default of 1, and the property
        // assignments below clamp it and push it to the mixer.
        m_VolumeMusic = SingletonMonoBehaviour<User>.Instance.GetSetting(VOLUME_MUSIC_KEY, out m_VolumeMusic) ? m_VolumeMusic : 1f;
        m_VolumeSfx = SingletonMonoBehaviour<User>.Instance.GetSetting(VOLUME_SFX_KEY, out m_VolumeSfx) ? m_VolumeSfx : 1f;

        VolumeMusic = m_VolumeMusic;
        VolumeSfx = m_VolumeSfx;
    }



    
    /// <summary>
    /// Creates a source when the pool is empty, so the pool grows on demand and is never exhausted.
    /// </summary>
    private AudioSource PooledAudioSource
    {
        get
        {
            if (m_AudioSourcePool.Count == 0)
            {
                m_AudioSourcePool.Push(NewAudioSource);
            }
            
            return m_AudioSourcePool.Pop();
        }
    }
    /// <summary>
    /// Each read adds another AudioSource to the container, set up silent, looping, fully 2D and
    /// not playing on awake.
    /// </summary>
    private AudioSource NewAudioSource
    {
        get
        {
            var lAudioSource = m_AudioSourceContainer.AddComponent<AudioSource>();
            lAudioSource.clip = null;
            lAudioSource.outputAudioMixerGroup = null;

            lAudioSource.mute = false;
            lAudioSource.bypassEffects = false;
            lAudioSource.bypassListenerEffects = false;
            lAudioSource.bypassReverbZones = false;
            lAudioSource.playOnAwake = false;
            lAudioSource.loop = true;
            lAudioSource.priority = 128;
            lAudioSource.volume = 0f;
            lAudioSource.pitch = 1f;
            lAudioSource.panStereo = 0f;
            lAudioSource.spatialBlend = 0f;
            lAudioSource.reverbZoneMix = 0f;

            return lAudioSource;
        }
    }

    public float VolumeMusic
    {
        get { return m_VolumeMusic; }
        set
        {
            m_VolumeMusic = Mathf.Clamp01(value);
            // Maps the clamped value through 2x − x² onto −80..0 dB; for example 0.5 gives 0.75,
            // so −20 dB, while 0 gives −80 dB and 1 gives 0 dB.
            float x = m_VolumeMusic;
            float y = (x * x);
            m_AudioMixer.SetFloat("Ex_Music", Mathf.Lerp(-80f, 0f, x + (x- y)));
        }
    }
    public float VolumeSfx
    {
        get { return m_VolumeSfx; }
        set
        {
            m_VolumeSfx = Mathf.Clamp01(value);
            // Same curve and range as VolumeMusic, on the Ex_Sfx parameter.
            float x = m_VolumeSfx;
            float y = (x * x);
            m_AudioMixer.SetFloat("Ex_Sfx", Mathf.Lerp(-80f, 0f, x + (x - y)));
        }
    }



    private void Update()
    {
        if (m_CurrentFadeDelayTime < PLAY_DELAY)
        {
            m_CurrentFadeDelayTime += Time.deltaTime; 
        }
       
        if (m_FadingAmbientSources != null)
        {
            // Walks backwards so RemoveAt does not shift entries still to be visited.
            for (int i = m_FadingAmbientSources.Count - 1; i >= 0; --i)
            {
                // The last entry is the source PlayAmbient just retired; it keeps its volume until
                // the new clip starts, so the two overlap instead of leaving a gap.
                if (i == (m_FadingAmbientSources.Count - 1) && m_CurrentFadeDelayTime < PLAY_DELAY)
                {
                    continue;
                }

                // A source that reached zero on an earlier frame is stopped, cleared and pooled;
                // one retired at volume zero is pooled on its first visit.
                if (m_FadingAmbientSources[i].AudioSource.volume == 0f)
                {
                    AudioSource lAmbientSource = m_FadingAmbientSources[i].AudioSource;
                    if (lAmbientSource)
                    {
                        lAmbientSource.Stop();
                        lAmbientSource.volume = 0f;
                        lAmbientSource.clip = null;
                        lAmbientSource.outputAudioMixerGroup = null; 
                        m_AudioSourcePool.Push(lAmbientSource);
                    }

                    m_FadingAmbientSources.RemoveAt(i);

                    continue;
                }
                
                
                // FadingAmbientSource is a struct, so the copy is changed and then written back
                // into the list.
                var lFadingAmbientSource = m_FadingAmbientSources[i];

                lFadingAmbientSource.CurrentFadeTime += Time.deltaTime;
                if (lFadingAmbientSource.CurrentFadeTime > m_FadeTime)
                {
                    lFadingAmbientSource.CurrentFadeTime = m_FadeTime;
                }
                m_FadingAmbientSources[i] = lFadingAmbientSource;

                // With m_FadeTime 1 and a start volume of 0.8, 0.25 s gives t = 0.25 and volume
                // 0.6.
                float t = m_FadingAmbientSources[i].CurrentFadeTime / m_FadeTime;
                m_FadingAmbientSources[i].AudioSource.volume = Mathf.Lerp(m_FadingAmbientSources[i].StartVolume, 0f, t);
            }
        }

        if (m_CurrentFadeDelayTime >= PLAY_DELAY)
        {
            m_CurrentFadeTime += Time.deltaTime;
            if (m_CurrentFadeTime > m_FadeTime)
            {
                m_CurrentFadeTime = m_FadeTime;
            }

            float t = m_CurrentFadeTime / m_FadeTime;

            // Skipped at full volume, so a source started by PlayAmbientNow at 1 is left alone.
            if (m_CurrentAmbientSource != null && m_CurrentAmbientSource.volume < 1f)
            {
                m_CurrentAmbientSource.volume = Mathf.Lerp(0f, 1f, t);             
            }
        }        
    }



    /// <summary>
    /// A retired source with its volume at retirement and the fade-out time elapsed since.
    /// </summary>
    private struct FadingAmbientSource
    {        
        public float CurrentFadeTime
        {
            get { return m_CurrentFadeTime; }
            set { m_CurrentFadeTime = value; }
        }
        public float StartVolume
        {
            get { return m_StartVolume; }
        }
        public AudioSource AudioSource
        {
            get { return m_AudioSource; }
        }

        private float m_CurrentFadeTime;
        private float m_StartVolume;
        private AudioSource m_AudioSource;



        public FadingAmbientSource( AudioSource lAudioSource)
        {
            m_CurrentFadeTime = 0f;
            m_StartVolume = lAudioSource.volume;
            m_AudioSource = lAudioSource;
        }
    }

    public void PlayAmbient(AudioClip lClip)
    {
        // Retiring instead of stopping lets the old clip fade out while the new one fades in.
        if (m_CurrentAmbientSource)
        {           
            m_FadingAmbientSources.Add(new FadingAmbientSource(m_CurrentAmbientSource));
            m_CurrentAmbientSource = null;
        }

        // A null clip only fades out the current ambient.
        if (!lClip)
        {
            return;
        }

        m_CurrentAmbientSource = PooledAudioSource;
        m_CurrentAmbientSource.volume = 0f;
        m_CurrentAmbientSource.clip = lClip;
        m_CurrentAmbientSource.outputAudioMixerGroup = m_MixerGroupAmbient;
        // The source starts silent and plays after PLAY_DELAY; resetting both timers makes Update
        // begin the fade-in at that moment.
        m_CurrentAmbientSource.PlayDelayed(PLAY_DELAY);

        m_CurrentFadeDelayTime = 0f;
        m_CurrentFadeTime = 0f;
    }

    public void PlayAmbientNow(AudioClip lClip)
    {
        // Cuts off the current and every fading source at once, with no fades.
        StopAmbient();

        if (!lClip)
        {
            return;
        }

        m_CurrentAmbientSource = PooledAudioSource;
        // Full volume skips the fade-in, though playback still waits PLAY_DELAY seconds.
        m_CurrentAmbientSource.volume = 1f;
        m_CurrentAmbientSource.clip = lClip;
        m_CurrentAmbientSource.outputAudioMixerGroup = m_MixerGroupAmbient;
        m_CurrentAmbientSource.PlayDelayed(PLAY_DELAY);
    }
    
    public void StopAmbient()
    {
        if (m_CurrentAmbientSource)
        {
            m_CurrentAmbientSource.Stop();
            m_CurrentAmbientSource.volume = 0f;
            m_CurrentAmbientSource.clip = null;
            m_CurrentAmbientSource.outputAudioMixerGroup = null;
            m_AudioSourcePool.Push(m_CurrentAmbientSource);
            m_CurrentAmbientSource = null;
        }

        for (int i = m_FadingAmbientSources.Count -1; i > -1; --i)
        {
            AudioSource lAmbientSource = m_FadingAmbientSources[i].AudioSource;
            if (lAmbientSource)
            {
                lAmbientSource.Stop();
                lAmbientSource.volume = 0f;
                lAmbientSource.clip = null;
                lAmbientSource.outputAudioMixerGroup = null;
                m_AudioSourcePool.Push(lAmbientSource);
            }
            
            m_FadingAmbientSources.RemoveAt(i);
        }
    }

    public void SaveSoundVolumes()
    {
        SingletonMonoBehaviour<User>.Instance.SetSetting(VOLUME_MUSIC_KEY, m_VolumeMusic);
        SingletonMonoBehaviour<User>.Instance.SetSetting(VOLUME_SFX_KEY, m_VolumeSfx);

        // Flushes PlayerPrefs to disk now.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Throws away unsaved volume changes by reloading the stored values, or 1 where none exist,
    /// and applying them to the mixer again.
    /// </summary>
    public void SetVolumesToSavedValues()
    {
        m_VolumeMusic = SingletonMonoBehaviour<User>.Instance.GetSetting(VOLUME_MUSIC_KEY, out m_VolumeMusic) ? m_VolumeMusic : 1f;
        m_VolumeSfx = SingletonMonoBehaviour<User>.Instance.GetSetting(VOLUME_SFX_KEY, out m_VolumeSfx) ? m_VolumeSfx : 1f;

        VolumeMusic = m_VolumeMusic;
        VolumeSfx = m_VolumeSfx;
    }

}
