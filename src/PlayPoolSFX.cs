/*
 * Plays a random pooled clip when the object is enabled, on m_AudioSource when one is set, and
 * stops it on disable. Each frame it scales the source volume by Time.timeScale and shortens the
 * source's range once the object is behind the player.
 */
using ZenveVio;

using UnityEngine;

public class PlayPoolSFX : MonoBehaviour, ValidationUtility.IValidatable
{
    public AudioPoolRandomClip m_Audio;
    public AudioSource m_AudioSource;
    public float m_MaxDistance = 50.0f;

    private float m_Volume;

    #region Unity
    void OnEnable()
    {
        if( m_Audio != null )
        {
            m_Audio.Stop();
            if( m_AudioSource != null )
            {
                m_AudioSource.maxDistance = m_MaxDistance;
                m_Audio.PlayClip( m_AudioSource );
                // The volume PlayClip leaves on the source is cached as the base volume that
                // Update scales.
                m_Volume = m_AudioSource.volume;
            }
            else
            {
                m_Audio.PlayClip();
            }
        }
    }

    void OnDisable()
    {
        if( m_Audio != null )
        {
            m_Audio.Stop();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if( m_AudioSource == null )
        {
            return;
        }

        // For example, a timeScale of 0.5 halves the cached volume and 0 silences it.
        m_AudioSource.volume = m_Volume * Time.timeScale;

        // A negative z difference means the object is behind the player's model. The >= test stops
        // the 12-unit range from being reapplied once it has been shrunk below m_MaxDistance, and
        // OnEnable restores the full range.
        if( transform.position.z - SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position.z < 0 && m_AudioSource.maxDistance >= m_MaxDistance )
        {
            m_AudioSource.maxDistance = 12.0f;
        }
    }

    /// <summary>
    /// The validate method is called when the project is built to make certain statements about the data.
    /// </summary>
    public void RunValidation()
    {
        if( m_Audio != null && m_Audio.Length > 0.0f )
        {
            for( int l_ii = 0; l_ii < m_Audio.m_Clips.Length; ++l_ii )
            {
                if( m_Audio.m_Clips[l_ii] == null )
                {
                    throw new ValidationException( "Expected non-null SFX in ObstaclesSFX for:" + name, gameObject );
                }
            }

            // Inactive children count too, because of the true argument.
            if( gameObject.GetComponentsInChildren<AudioSource>( true ).Length == 0 )
            {
                throw new ValidationException( name + " has sounds but no audio source on CarraigeMesh!", gameObject );
            }
        }
    }
    #endregion
}
