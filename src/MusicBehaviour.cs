/*
 * Plays either a music track or an ambient loop on one AudioSource, with m_MusicOn choosing
 * between music mode and ambient mode. Setting playing, PlayingAmbient or OnOff only queues a
 * change. Update then fades the current clip out and stops it, and PlayQueuedMusic starts the
 * queued entry half a second later on the DSP clock. When no change is pending, Update runs the
 * fades used by PauseMusic. m_Volume is the live fade level, which MusicVolume applies.
 */
using ZenveVio;

using UnityEngine;

[RequireComponent( typeof( AudioSource ) )]
public class MusicBehaviour : SingletonMonoBehaviour<MusicBehaviour>
{
    #region Enums
    /// <summary>
    /// Values other than None index m_Music directly, so the array order must match: Menu 0, Theme0
    /// 1, Theme1 2.
    /// </summary>
    public enum Music
    {
        None = -1,
        Menu,

        Theme0,
        Theme1
    }

    /// <summary>
    /// These values index m_Ambient the same way, Menu 0 through PlanetDesert 7, so that array
    /// needs an entry for each value in this order.
    /// </summary>
    public enum eAmbient
    {
        None = -1,
        Menu,
        Cave,
        HighAltitude,
        LavaPit,
        Night,
        PlanetJungle,
        PlanetMushroom,
        PlanetDesert,
    }

    private enum eMusicState
    {
        Off,
        Ambient,
        Music,
    }
    #endregion

    #region Members

    private Music m_QueuedMusic = Music.None;
    private Music m_CurrentMusic = Music.None;

    private eAmbient m_CurrentAmbient = eAmbient.None;
    private eAmbient m_QueuedAmbient = eAmbient.None;

    public AudioPoolClip[] m_Music;
    public AudioPoolClip[] m_Ambient;

    [SerializeField]
    private bool m_MusicOn = true;

    [SerializeField]
    private bool m_SoundOn = true;

    private AudioSource m_MusicSource;

    public float m_FadeoutTime = 1.0f;

    private float m_Volume;
    private float m_VolumeMax;

    /// <summary>
    /// Set when a track change is queued for that mode; PlayQueuedMusic clears both flags once a
    /// queued clip starts.
    /// </summary>
    private bool m_PlayOtherMusic;
    private bool m_PlayOtherAmbient;

    private enum ePauseState { FaneIn, Normal, FadeOut };
    private ePauseState m_PauseState = ePauseState.Normal;
    private eMusicState m_MusicState;

    #endregion

    #region Properties

    public Music playing
    {
        get
        {
            return m_CurrentMusic;
        }
        set
        {
            // Asking for the current track does nothing unless a switch is already pending, in
            // which case it replaces the queued track.
            if( m_CurrentMusic != value || ( m_PlayOtherMusic ) )
            {
                m_PlayOtherMusic = true;
                m_QueuedMusic = value;
            }
        }
    }

    public eAmbient PlayingAmbient
    {
        get
        {
            return m_CurrentAmbient;
        }
        set
        {
            if( m_CurrentAmbient != value || ( m_PlayOtherAmbient ) )
            {
                m_PlayOtherAmbient = true;
                m_QueuedAmbient = value;
            }
        }
    }

    public bool OnOff
    {
        get
        {
            return m_MusicOn;
        }
        set
        {
            m_MusicOn = value;

            if( m_MusicSource != null )
            {
                // Switching to ambient reapplies the volume rule at once and forces a switch,
                // requeuing the current ambient when nothing else is queued. Update then fades out
                // whatever plays and starts the queued ambient, if there is one.
                if( m_MusicOn == false )
                {
                    MusicVolume();
                    if( m_QueuedAmbient != eAmbient.None )
                    {
                        m_PlayOtherAmbient = true;
                        PlayingAmbient = m_QueuedAmbient;
                    }
                    else
                    {
                        m_PlayOtherAmbient = true;
                        m_QueuedAmbient = m_CurrentAmbient;
                    }
                }
                else
                {
                    if( m_QueuedMusic != Music.None )
                    {
                        m_PlayOtherMusic = true;
                    }
                    else
                    {
                        m_PlayOtherMusic = true;
                        m_QueuedMusic = m_CurrentMusic;
                    }

                    // With sound off the source is stopped at once instead of fading, so the
                    // switch starts on the next frame.
                    if( m_SoundOn == false )
                    {
                        m_MusicSource.Stop();
                    }
                }
            }
        }
    }

    public bool SoundOnOff
    {
        set
        {
            m_SoundOn = value;

            if( m_MusicOn )
            {
                m_MusicState = eMusicState.Music;
            }
            else
            {
                // In ambient mode the sound flag decides the volume, so the volume is reapplied
                // straight away.
                MusicVolume();
                if( value )
                {
                    m_MusicState = eMusicState.Ambient;
                }
                else
                {
                    m_MusicState = eMusicState.Off;
                }
            }
        }
    }

    /// <summary>
    /// The volume step per frame makes a fade from 1 to 0 take m_FadeoutTime seconds of real time;
    /// for example, 1 s at 60 fps steps about 0.0167. Unscaled time keeps fades running while
    /// Time.timeScale is 0.
    /// </summary>
    private float FadeDeltaTime
    {
        get
        {
            return ( 1.0f / m_FadeoutTime ) * Time.unscaledDeltaTime;
        }
    }
    #endregion

    #region Unity
    public override void Awake()
    {
        base.Awake();
        m_MusicSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if( ( m_MusicOn == true && m_PlayOtherMusic == true ) || ( m_MusicOn == false && m_PlayOtherAmbient == true ) )
        {
            // A pending switch fades the old clip out first. Once the volume reaches 0 the source
            // is stopped, and on the next frame it is found not playing, so the queued clip
            // starts.
            if( m_MusicSource.isPlaying )
            {
                m_Volume -= FadeDeltaTime;
                if( m_Volume > 0.0f )
                {
                    MusicVolume();
                }
                else
                {
                    m_Volume = 0.0f;
                    m_MusicSource.Stop();
                }
            }
            else
            {
                // If nothing is queued for the current mode, this call does nothing and the flag
                // stays set, so the call repeats each frame.
                PlayQueuedMusic();
            }
        }
        else
        {
            switch( m_PauseState )
            {
                // FaneIn ramps up to the clip's m_VolumeMax, and FadeOut ramps down to 0 and then
                // pauses the source. Both return to Normal when done, and Normal leaves the volume
                // alone.
                case ePauseState.FaneIn:
                    {
                        m_Volume += FadeDeltaTime;
                        if( m_Volume >= m_VolumeMax )
                        {
                            m_Volume = m_VolumeMax;
                            m_PauseState = ePauseState.Normal;
                        }
                        MusicVolume();
                    }
                    break;
                case ePauseState.FadeOut:
                    {
                        m_Volume -= FadeDeltaTime;
                        if( m_Volume <= 0 )
                        {
                            m_Volume = 0;
                            m_MusicSource.Pause();
                            m_PauseState = ePauseState.Normal;
                        }
                        MusicVolume();
                    }
                    break;
            }
        }
    }

    private void PlayQueuedMusic()
    {
        if( m_MusicOn )
        {
            if( m_QueuedMusic != Music.None )
            {
                // Music starts silent and fades in through FaneIn.
                m_PauseState = ePauseState.FaneIn;

                m_MusicSource.ignoreListenerVolume = true;
                m_MusicSource.clip = m_Music[(int)m_QueuedMusic].m_Clip;
                m_MusicSource.loop = m_Music[(int)m_QueuedMusic].m_Loop;
                m_Volume = 0.0f;
                m_VolumeMax = m_Music[(int)m_QueuedMusic].m_Volume;
                MusicVolume();
                m_MusicSource.PlayScheduled( AudioSettings.dspTime + 0.5 );

                m_CurrentMusic = m_QueuedMusic;
                m_QueuedMusic = Music.None;

                m_PlayOtherMusic = false;
                m_PlayOtherAmbient = false;
            }
        }
        else
        {
            if( m_QueuedAmbient != eAmbient.None )
            {
                // Ambient starts at its full configured volume with no fade-in.
                m_PauseState = ePauseState.Normal;

                m_MusicSource.ignoreListenerVolume = true;
                m_MusicSource.clip = m_Ambient[(int)m_QueuedAmbient].m_Clip;
                m_MusicSource.loop = m_Ambient[(int)m_QueuedAmbient].m_Loop;
                m_Volume = m_Ambient[(int)m_QueuedAmbient].m_Volume;
                m_VolumeMax = m_Volume;
                MusicVolume();
                m_MusicSource.PlayScheduled( AudioSettings.dspTime + 0.5 );

                m_CurrentAmbient = m_QueuedAmbient;
                m_QueuedAmbient = eAmbient.None;

                m_PlayOtherAmbient = false;
                m_PlayOtherMusic = false;
            }
        }
    }

    /// <summary>
    /// Pausing only sets FadeOut, which Update applies while no track switch is pending. Resuming
    /// calls Play and fades back in to m_VolumeMax.
    /// </summary>
    public void PauseMusic( bool lPause )
    {
        if( m_MusicSource != null )
        {
            if( lPause == true )
            {
                m_PauseState = ePauseState.FadeOut;
            }
            else
            {
                m_MusicSource.Play();
                m_PauseState = ePauseState.FaneIn;
            }
        }
    }
    #endregion

    #region Utility

    /// <summary>
    /// In ambient mode the source follows m_Volume only while sound is on and is silent otherwise;
    /// in music mode it always follows m_Volume.
    /// </summary>
    private void MusicVolume()
    {
        if( m_MusicOn == false )
        {
            if( m_SoundOn )
            {
                m_MusicSource.volume = m_Volume;
            }
            else
            {
                m_MusicSource.volume = 0.0f;
            }
        }
        else
        {
            m_MusicSource.volume = m_Volume;
        }
    }

    #endregion
}
