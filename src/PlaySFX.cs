/*
 * Plays an obstacle sound as the player approaches. During gameplay, each frame it estimates the
 * seconds until the player reaches this object, triggers one random clip when that estimate falls
 * to targetTime, and then sets the volume from position and player state. Awake drops the
 * component on lower-performance devices and finds an AudioSource. OnEnable resets the trigger so
 * that a re-enabled object can fire again.
 */
using ZenveVio;

using UnityEngine;

public class PlaySFX : MonoBehaviour, ValidationUtility.IValidatable
{
    public AudioClip[] ObstacleSFX;
    private Transform _transform;
    [SerializeField]
    private AudioSource _audioSource;
    public bool loopingAudio;
    private bool isMiderelInRange;
    private float distance;
    private float time;
    public float targetTime;
    public float cutOffDistance = 30.0f;
    [Range( 0.0f, 1.0f )]
    public float chanceToPlay = 1.0f;

    public PerformanceDetector.PerformanceLevel minimumPerformance = PerformanceDetector.PerformanceLevel.HIGH;

    #region Unity
    private void Awake()
    {
        // Destroy takes effect at the end of the frame, so the rest of Awake still runs.
        if( SingletonMonoBehaviour<PerformanceDetector>.Instance.performanceLevel < minimumPerformance )
        {
            Destroy( this );
        }

        _transform = transform;
        if( _audioSource == null )
        {
            _audioSource = gameObject.GetComponent<AudioSource>();

            if( _audioSource == null )
            {
                var audioSources = gameObject.GetComponentsInChildren<AudioSource>( true );
                if( audioSources.Length > 0 )
                {
                    _audioSource = audioSources[0];
                }
                else
                {
                    // The component disables itself only when there is neither a source nor any
                    // clip.
                    if( ObstacleSFX.Length == 0 )
                    {
                        enabled = false;
                    }
                }
            }
        }
    }

    // Use this for initialization
    private void OnEnable()
    {
        isMiderelInRange = false;
        _audioSource.Stop();
        _audioSource.volume = 1.0f;
    }

    // Update is called once per frame
    private void Update()
    {
        if( SingletonMonoBehaviour<GameController>.Instance.state != GameController.State.LevelGameplay )
        {
            return;
        }

        distance = _transform.position.z - SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position.z;

        // The estimate is frozen once the sound has triggered. Example: 30 units ahead at velocity
        // 15 gives 2 seconds, which triggers when targetTime is 2.
        if( !isMiderelInRange )
        {
            time = distance / SingletonMonoBehaviour<PlayerController>.Instance.CurrentVelocity;
        }

        if( distance < 0 )
        {
            // Behind the player, volume falls linearly over cutOffDistance: 15 units behind with
            // cutOffDistance 30 gives 0.5 times timeScale. Lerp clamps its input, so beyond 30
            // units the volume is 0.
            _audioSource.volume = Mathf.Lerp( 1.0f, 0.0f, distance/ -cutOffDistance ) * Time.timeScale;
        }

        if( time <= targetTime && !isMiderelInRange )
        {
            PlayObstacleSFX();
            isMiderelInRange = true;
        }

        // This check runs after the fade above, so a damaged player mutes the sound wherever the
        // object is.
        if( SingletonMonoBehaviour<PlayerController>.Instance.PlayerState == PlayerController.eState.Damaged )
        {
            _audioSource.volume = 0.0f;
        }
        else if( distance >= 0 )
        {
            _audioSource.volume = Time.timeScale;
        }
    }

    private void PlayObstacleSFX()
    {
        // Float Random.Range includes both ends, so a chanceToPlay of 1 always passes. The int
        // overload below excludes its maximum, which keeps the index in range.
        float val = Random.Range( 0.0f, 1.0f );
        if( val <= chanceToPlay && ObstacleSFX.Length > 0 )
        {
            _audioSource.clip = ObstacleSFX[Random.Range( 0, ObstacleSFX.Length )];
            // One-shot sounds play through PlayOneShot with loop off; looping sounds use Play so
            // that the clip repeats.
            if( !loopingAudio )
            {
                _audioSource.loop = false;
                _audioSource.PlayOneShot( _audioSource.clip );
            }
            else
            {
                _audioSource.loop = true;
                _audioSource.Play();
            }
        }
    }

    /// <summary>
    /// The validate method is called when the project is built to make certain statements about the data.
    /// </summary>
    public void RunValidation()
    {
        if( ObstacleSFX != null && ObstacleSFX.Length > 0 )
        {
            for( int l_ii = 0; l_ii < ObstacleSFX.Length; ++l_ii )
            {
                if( ObstacleSFX[l_ii] == null )
                {
                    throw new ValidationException( "Expected non-null SFX in ObstaclesSFX for:" + name, gameObject );
                }
            }

            if( _audioSource == null )
            {
                throw new ValidationException( name + " has sounds but no audio source setup!", gameObject );
            }
        }
    }
    #endregion
}
