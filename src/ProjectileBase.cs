/*
 * Base behaviour for a pooled projectile with two flight modes. FireNormal launches it with a
 * physics impulse along its forward axis, and Update returns it to the pool once it is m_Distance
 * from its start. FireTarget instead interpolates it from its start toward a TargetHandler's
 * lock-on position and counts arrival as a hit. Hit freezes the body, plays the hit sound and
 * effect, and returns the object to ProjectileManager either at once or after one second. m_Hit
 * stops updates and further hits until the next fire.
 */
using UnityEngine;
using UnityEngine.Serialization;
using AdvancedInspector;

[AdvancedInspector]
public abstract class ProjectileBase : MonoBehaviour 
{
    /// <summary>
    /// TargetHandler compares this with its accepted ability to choose between a damaging and a
    /// harmless hit.
    /// </summary>
    [SerializeField]
    protected eProjectileAbility m_ProjectileAbility;

    [SerializeField]
    protected GameObject m_Mesh;

    [SerializeField]
    protected float m_Velocity = 1.0f;
    [SerializeField]
    protected float m_Distance = 20.0f;
    [SerializeField]
    protected bool m_NoCollision;

    [Group("Effects", 1)]
    [SerializeField]
    protected GameObject m_ShootEffect;
    [Group("Effects")]
    [SerializeField]
    [FormerlySerializedAs("m_Effect")]
    protected GameObject m_HitEffect;
    [Group("Effects")]
    [SerializeField]
    protected GameObject m_DeathEffect;

    [Group("Audio", 2)]
    [SerializeField]
    [Expandable]
    protected AudioPoolClip m_AudioShoot;
    [Group("Audio")]
    [SerializeField]
    [Expandable]
    [FormerlySerializedAs("m_AudioEffect")]
    protected AudioPoolClip m_AudioHit;
    [Group("Audio")]
    [SerializeField]
    [Expandable]
    protected AudioSource m_AudioSource;

    #region Private Vars
    /// <summary>
    /// Selects the Update path: true for a homing shot, false for a physics shot.
    /// </summary>
    bool m_Target;
    Vector3 m_Position_Start;
    TargetHandler m_Enemy;
    float m_DistanceMoved;
    float m_DistanceEnemy;

    protected Rigidbody m_Rigidbody;
    protected bool m_Hit;
    #endregion

    public eProjectileAbility ProjectileAbility
    {
        get { return m_ProjectileAbility; }
    }

    #region Public Functions
    public virtual void FireNormal(float lSpeed)
    {
        if (m_Rigidbody == null)
        {
            // Found once and cached across reuses; a pooled shot is still inactive here.
            m_Rigidbody = GetComponentInChildren<Rigidbody>(true);
        }

        // Without a rigidbody nothing fires, and the object stays as the pool left it.
        if (m_Rigidbody != null)
        {
            DoFire();

            if (m_Mesh != null)
            {
                m_Mesh.SetActive(true);
            }

            // Lifting constraints and zeroing velocity undo the freeze from the previous Hit.
            // VelocityChange then adds m_Velocity + lSpeed as speed regardless of mass, so 1 + 9
            // gives 10 units per second.
            m_Rigidbody.constraints = RigidbodyConstraints.None;
            m_Rigidbody.velocity = Vector3.zero;
            m_Rigidbody.AddForce(transform.forward * (m_Velocity + lSpeed), ForceMode.VelocityChange);

            m_Target = false;
            m_Enemy = null;
            m_Hit = false;
        }
    }


    public virtual void FireTarget(TargetHandler lEnemy)
    {
        if (m_Rigidbody == null)
        {
            m_Rigidbody = GetComponentInChildren<Rigidbody>();
        }

        m_Target = true;
        m_Enemy = lEnemy;
        m_Hit = false;

        if (m_Mesh != null)
        {
            m_Mesh.SetActive(true);
        }

        // The straight-line distance at launch fixes when the shot arrives, even if the target
        // moves afterwards.
        m_DistanceEnemy = Vector3.Distance(transform.position, lEnemy.TargetPosition);
        DoFire();
    }
    #endregion

    #region Protected Functions
    protected virtual void DoFire()
    {
        // Hides the last hit effect and cancels a return still pending from the last flight, so
        // that old timer cannot recall this new shot.
        if(m_HitEffect != null)
        {
            m_HitEffect.SetActive(false);
            CancelInvoke("ReturnToPool");
        }
        if (m_ShootEffect != null)
        {
            m_ShootEffect.SetActive(true);
        }

        m_Position_Start = transform.position;
        m_DistanceMoved = 0;

        // Pooled instances arrive inactive and are activated only after the start position is
        // recorded.
        gameObject.SetActive(true);

        if(m_AudioShoot != null)
        {
            m_AudioShoot.PlayClip(m_AudioSource);
        }
    }

    public virtual void Update()
    {
        if(!m_Hit)
        {
            if (m_Target)
            {
                UpdateTarget();
            }
            else
            {
                UpdateNormal();
            }
        }
    }

    protected virtual void UpdateNormal()
    {
        // Measured as a straight line from the start position, not along the path travelled.
        if(Vector3.Distance(transform.position, m_Position_Start) >= m_Distance)
        {
            if(m_DeathEffect != null)
            {
                m_DeathEffect.SetActive(true);
                // The one-second delay lets the death effect show before the object goes back.
                Invoke("ReturnToPool", 1.0f);
            }
            else
            {
                ReturnToPool();
            }
        }
    }

    protected virtual void UpdateTarget()
    {
        m_DistanceMoved += m_Velocity * Time.deltaTime;
        // The Lerp fraction is distance moved over launch distance. With velocity 10 and a launch
        // distance of 20, the fraction reaches 1 after 2 seconds.
        transform.position = Vector3.Lerp(m_Position_Start, m_Enemy.TargetPosition, (1f / m_DistanceEnemy) * m_DistanceMoved);

        if (m_DistanceMoved >= m_DistanceEnemy && !m_Hit)
        {
            // A null collision marks arrival rather than a physics contact.
            Hit(null);
            m_Enemy = null;
        }
    }

    public void OnCollisionEnter(Collision lCollision)
    {
        // Contacts with Player-layer objects never count, and m_NoCollision turns contact hits off
        // entirely.
        if(!m_NoCollision && lCollision.gameObject.layer != (int)LayersEnum.Player)
        {
            if (!m_Hit)
            {
                Hit(lCollision);
            }
        }
    }

    protected virtual void Hit(Collision lCollision)
    {
        m_Hit = true;

        if (m_Rigidbody != null)
        {
            m_Rigidbody.velocity = Vector3.zero;
            m_Rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
        }

        if (m_AudioHit != null)
        {
            m_AudioHit.PlayClip(m_AudioSource);
        }

        if (m_HitEffect != null)
        {
            m_HitEffect.SetActive(true);
        }

        // When there is an effect or a sound, the mesh hides and the return waits one second;
        // otherwise the object returns at once.
        if (m_HitEffect != null || m_AudioHit != null)
        {
            if (m_Mesh != null)
            {
                m_Mesh.SetActive(false);
            }
            Invoke("ReturnToPool", 1.0f);
        }
        else
        {
            ReturnToPool();
        }
    }

    public virtual void ReturnToPool()
    {
        ProjectileManager.Instance.ReturnObject(gameObject);
        // Clears any return still scheduled so it does not run again later.
        CancelInvoke("ReturnToPool");
    }
    #endregion
}
