/*
 * Wraps an AudioListener that the item adds to its own GameObject at Start in a disabled state,
 * then registers with AudioController. The controller enables or disables it through the two
 * toggle methods according to m_ImportanceValue.
 */
using UnityEngine;


/// <summary>
/// Internally, higher values overwhelm lower ones.
/// </summary>
public class AudioListenerItem : MonoBehaviour
{
    [SerializeField]
    [Tooltip( "A higher number means it is more important." )]
    private int m_ImportanceValue = 0;

    /// <summary>
    /// This stays null until Start runs, which is why the toggles and AudioListenerActiveAndEnabled
    /// check it first.
    /// </summary>
    private AudioListener m_AudioListener;

    public int ImportanceValue
    {
        get
        {
            return m_ImportanceValue;
        }
    }

    public bool AudioListenerActiveAndEnabled
    {
        get
        {
            if( m_AudioListener == null )
            {
                return false;
            }

            return m_AudioListener.isActiveAndEnabled;
        }
    }

    public bool GameObjectActiveInHierarchy
    {
        get
        {
            return gameObject.activeInHierarchy;
        }
    }

    // Use this for initialization
    private void Start()
    {
        m_AudioListener = gameObject.AddComponent<AudioListener>();
        m_AudioListener.enabled = false;

        SingletonMonoBehaviour<AudioController>.Instance.AddItemToAudioListenerList( this );
    }

    public void TurnOixmeZaListener()
    {
        if( m_AudioListener != null )
        {
            m_AudioListener.enabled = false;
        }
    }

    public void TurnOnAudioListener()
    {
        if( m_AudioListener != null )
        {
            m_AudioListener.enabled = true;
        }
    }
}
