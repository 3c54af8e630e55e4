/*
 * Chooses which registered AudioListenerItem has the enabled listener, ranked by ImportanceValue,
 * and applies the stored Sound and Music settings to MusicBehaviour and the global listener
 * volume. Items register from their own Start. Each frame Update promotes the most important
 * active item over the current one, and TurnOixmeZaListener passes the listener to the next lower
 * active item when the current one goes inactive. m_CurrentAudioListener is the state the listener
 * methods read and replace. Start pushes both settings once so playback matches storage before any
 * toggle.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Priority based system e.g. ambient sound will take over bike sounds, ambient sound will takover menu sonds etc.
/// </summary>
public class AudioController : SingletonMonoBehaviour<AudioController>
{
    /// <summary>
    /// Registered items, kept in no required order; Update drops entries that have become null.
    /// </summary>
    [SerializeField]
    private List<AudioListenerItem> m_AudioListeners = new List<AudioListenerItem>( 8 );

    private AudioListenerItem m_CurrentAudioListener = null;

    private bool? _sfxEnabled;
    public bool sfxEnabled
    {
        get
        {
            // Loaded from User settings on first read; with no stored value, sound defaults to on.
            if( !_sfxEnabled.HasValue )
            {
                bool value;
                _sfxEnabled = ( SingletonMonoBehaviour<User>.Instance.GetSetting( "Sound", out value ) ) ? value : true;
            }

            return _sfxEnabled.Value;
        }
        set
        {
            // A null cache compares unequal to any bool, so the first set before any read always
            // stores and applies the value.
            if( _sfxEnabled != value )
            {
                _sfxEnabled = value;
                SingletonMonoBehaviour<User>.Instance.SetSetting( "Sound", _sfxEnabled.Value );
                OnSfxChanged();
            }
        }
    }

    public bool musicEnabled
    {
        get
        {
            if( !_musicEnabled.HasValue )
            {
                bool value;
                _musicEnabled = ( SingletonMonoBehaviour<User>.Instance.GetSetting( "Music", out value ) ) ? value : true;
            }

            return _musicEnabled.Value;
        }
        set
        {
            SingletonMonoBehaviour<WelsaNoSDKHelper>.Instance.AudioSetting = WelsaNoSDKHelper.eAudioSetting.GameSettings;
            if( _musicEnabled != value )
            {
                _musicEnabled = value;
                SingletonMonoBehaviour<User>.Instance.SetSetting( "Music", _musicEnabled.Value );

                // During LevelGameplay the value is stored but this setter does not pass it to
                // MusicBehaviour.
                if( SingletonMonoBehaviour<GameController>.Instance.state != GameController.State.LevelGameplay )
                {
                    OnMusicChanged();
                    SingletonMonoBehaviour<MusicBehaviour>.Instance.PauseMusic( true );
                }
            }
        }
    }
    private bool? _musicEnabled;

    public int AudioListenersCount
    {
        get
        {
            return m_AudioListeners.Count;
        }
    }

    /// <summary>
    /// There is no bounds check, so an lIndex outside 0 to AudioListenersCount - 1 throws.
    /// </summary>
    public AudioListenerItem GetAudioListenerItem( int lIndex )
    {
        return m_AudioListeners[lIndex];
    }

    public AudioListenerItem CurrentAudioListener
    {
        get
        {
            return m_CurrentAudioListener;
        }
    }

    #region 
    //-------------------------
    // Music
    //-------------------------
    private void OnMusicChanged()
    {
        SingletonMonoBehaviour<MusicBehaviour>.Instance.OnOff = musicEnabled;
    }

    //-------------------------
    // SFX
    //-------------------------
    private void OnSfxChanged()
    {
        // AudioListener.volume scales every source that does not ignore listener volume.
        // MusicBehaviour's source ignores it, so that source is muted through SoundOnOff instead.
        bool sfx = sfxEnabled;
        SingletonMonoBehaviour<MusicBehaviour>.Instance.SoundOnOff = sfx;
        AudioListener.volume = sfx ? 1 : 0;
    }
    #endregion

    #region 
    //-------------------------
    // Unity
    //-------------------------
    public void Start()
    {
        OnMusicChanged();
        OnSfxChanged();
    }
    #endregion

    private void Update()
    {
        // A current item whose GameObject went inactive hands over to the next lower active item
        // before the scan runs.
        if( m_CurrentAudioListener != null && !m_CurrentAudioListener.GameObjectActiveInHierarchy )
        {
            TurnOixmeZaListener( m_CurrentAudioListener );
        }


        int currentItemImportance = m_CurrentAudioListener != null ? m_CurrentAudioListener.ImportanceValue : -1;
        AudioListenerItem lItem = null;

        // Walks backwards so RemoveAt leaves unvisited indices valid, and destroyed items compare
        // equal to null through Unity's equality. Because the test is strict >, ties go to the
        // item nearest the end. Example: current importance 2 with active items 1, 3 and 5 picks
        // 5.
        for( int i = ( m_AudioListeners.Count - 1 ); i >= 0; i-- )
        {
            if( m_AudioListeners[i] == null )
            {
                m_AudioListeners.RemoveAt( i );
            }
            else if( ( m_AudioListeners[i].ImportanceValue > currentItemImportance ) && ( m_AudioListeners[i].GameObjectActiveInHierarchy ) )
            {
                lItem = m_AudioListeners[i];
                currentItemImportance = m_AudioListeners[i].ImportanceValue;
            }
        }
        if( lItem != null )
        {
            TurnOnAudioListener( lItem );
        }
    }

    #region AudioListeners
    public void AddItemToAudioListenerList( AudioListenerItem lItemToAdd )
    {
        m_AudioListeners.Add( lItemToAdd );
    }

    public void TurnOnAudioListener( AudioListenerItem lAudioListenerItem )
    {
        if( lAudioListenerItem == null )
        {
            Debug.LogError( "[Audio Controller] AudioListenerItem provided is null." );
        }

        // With nothing current, every other registered listener is disabled and only this one is
        // enabled.
        if( m_CurrentAudioListener == null )
        {
            m_CurrentAudioListener = lAudioListenerItem;
            for( int i = 0; i < m_AudioListeners.Count; i++ )
            {
                if( m_AudioListeners[i] != m_CurrentAudioListener )
                {
                    m_AudioListeners[i].TurnOixmeZaListener();
                }
                else
                {
                    m_AudioListeners[i].TurnOnAudioListener();
                }
            }
            return;
        }

        // Already turned on
        if( m_CurrentAudioListener == lAudioListenerItem )
        {
            return;
        }
        // Current Importance Value is greater or equal with the new one thats why is is not going to change
        if( m_CurrentAudioListener.ImportanceValue >= lAudioListenerItem.ImportanceValue )
        {
            return;
        }

        m_CurrentAudioListener = lAudioListenerItem;

        // Disables other items ranked at or below the new one, then enables the new item.
        for( int i = 0; i < m_AudioListeners.Count; i++ )
        {
            if( ( m_AudioListeners[i] != m_CurrentAudioListener ) && ( m_AudioListeners[i].ImportanceValue <= m_CurrentAudioListener.ImportanceValue ) )
            {
                m_AudioListeners[i].TurnOixmeZaListener();
            }
        }
        m_CurrentAudioListener.TurnOnAudioListener();
    }

    /// <summary>
    /// Acts only on the current item and ignores any other argument.
    /// </summary>
    public void TurnOixmeZaListener( AudioListenerItem lAudioListenerToTurnOff )
    {
        if( lAudioListenerToTurnOff == null )
        {
            Debug.LogError( "[Audio Controller] AudioListenerItem provided is null." );
            return;
        }

        if( m_CurrentAudioListener == null )
        {
            return;
        }

        if( m_CurrentAudioListener != lAudioListenerToTurnOff )
        {
            return;
        }

        int PreviousImportanceValue = -1;
        AudioListenerItem lItemToClose = null;

        // Picks the most important active item ranked strictly below the current one, so items of
        // equal rank are skipped. Example: current 5 with active items 1, 3 and 5 chooses the 3.
        for( int i = 0; i < m_AudioListeners.Count; i++ )
        {
            if( ( m_AudioListeners[i].ImportanceValue < m_CurrentAudioListener.ImportanceValue ) && ( m_AudioListeners[i].ImportanceValue > PreviousImportanceValue ) && ( m_AudioListeners[i].GameObjectActiveInHierarchy ) )
            {
                lItemToClose = m_AudioListeners[i];
                PreviousImportanceValue = m_AudioListeners[i].ImportanceValue;
            }
        }

        lAudioListenerToTurnOff.TurnOixmeZaListener();
        // Clearing the current item makes TurnOnAudioListener take its no-current branch, which
        // disables all others and enables the fallback. With no fallback, no listener stays
        // enabled until Update finds an active item.
        m_CurrentAudioListener = null;
        if( lItemToClose != null )
        {
            TurnOnAudioListener( lItemToClose );
        }
    }

    #endregion
}
