/*
 * Component on anything projectiles can hit. A collision from a projectile-layer object with
 * ProjectileBase is a damaging hit if this target accepts that projectile's ability, otherwise a
 * harmless one. Both kinds send DoTrigger messages to this object and, when asked, to its parent.
 * Enabling resets the hit state, and m_MultiHit keeps the target hittable after every hit.
 * Subclasses hook in through EnableTarget, DisableTarget, DoUpdate and DoTrigger.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class TargetHandler : MonoBehaviour 
{
    [SerializeField]
    protected eProjectileAbility m_CanBeHitBy;
    [SerializeField]
    protected bool m_TriggerParent;
    [SerializeField]
    protected bool m_MultiHit;

    protected bool m_TargetActive;
    protected AssetToken m_TargetAssetToken;

    protected bool m_Hit;
    protected Vector3 m_LockOnPosition;
    protected Transform m_LockOnTransform;

    public Vector3 TargetPosition
    {
        // Reads the transform given to LockOn(Transform), which must be set before any homing shot
        // is fired at this target.
        get{ return m_LockOnTransform.position; }
    }

    #region Unity Calls
    void OnEnable()
    {
        ResetObject();
    }

    void OnDisable()
    {
        DisableTarget();
    }
    #endregion

    #region Public Functions
    public void ResetObject()
    {
        m_TargetActive = false;
        EnableTarget();
        m_Hit = false;
    }
    #endregion

    #region Protected Functions
    protected virtual void Update()
    {
        DoUpdate();
    }

    protected virtual void EnableTarget()
    {
        
    }

    protected virtual void DisableTarget()
    {
        
    }

    /// <summary>
    /// Lock the target onto the following position
    /// </summary>
    /// <param name="lLockOnPosition"></param>
    public virtual void LockOn(Vector3 lLockOnPosition)
    {
        m_LockOnPosition = lLockOnPosition;
    }

    /// <summary>
    /// Lock the target onto the following transform
    /// </summary>
    /// <param name="lLockOnTransform"></param>
    public virtual void LockOn(Transform lLockOnTransform)
    {
        m_LockOnTransform = lLockOnTransform;    
    }

    /// <summary>
    /// Handle projectile collision
    /// </summary>
    /// <param name="lCollider"></param>
    public virtual void OnCollisionEnter(Collision lCollider)
    {
        // Only contacts from projectile or enemy-projectile layers are handled.
        if(lCollider.gameObject.layer == (int)LayersEnum.Projectile || lCollider.gameObject.layer == (int)LayersEnum.EnemyProjectile)
        {
            ProjectileBase lProjectile = lCollider.gameObject.GetComponent<ProjectileBase>();

            if(lProjectile != null)
            {
                // Ability All accepts every projectile; otherwise only the matching ability does
                // damage.
                if(m_CanBeHitBy == eProjectileAbility.All || lProjectile.ProjectileAbility == m_CanBeHitBy)
                {
                    Hit();
                }
                else
                {
                    HitNoDmg();
                }
            }
        }
    }

    public virtual void DoTrigger(string lName = "")
    {

    }

    protected virtual void DoUpdate()
    {
        
    }

    public virtual void Hit()
    {
        if (!m_Hit)
        {
            // With m_MultiHit false, the first hit latches m_Hit until the next enable; with it
            // true, every hit goes through.
            m_Hit = !m_MultiHit;

            // A plain DoTrigger marks any hit, and a second names the outcome. SendMessage reaches
            // every component on the object, including this one's own DoTrigger, and
            // DontRequireReceiver lets objects without a handler ignore it.
            gameObject.SendMessage("DoTrigger", string.Empty, SendMessageOptions.DontRequireReceiver);
            gameObject.SendMessage("DoTrigger", "Death", SendMessageOptions.DontRequireReceiver);

            if(m_TriggerParent && transform.parent != null)
            {
                transform.parent.SendMessage("DoTrigger", string.Empty, SendMessageOptions.DontRequireReceiver);
                transform.parent.SendMessage("DoTrigger", "Death", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public virtual void HitNoDmg()
    {
        if (!m_Hit)
        {
            // Latches the same way as Hit, so after a harmless hit a single-hit target ignores
            // later damaging hits too.
            m_Hit = !m_MultiHit;

            gameObject.SendMessage("DoTrigger", string.Empty, SendMessageOptions.DontRequireReceiver);
            gameObject.SendMessage("DoTrigger", "HitNoDmg", SendMessageOptions.DontRequireReceiver);

            if (m_TriggerParent && transform.parent != null)
            {
                transform.parent.SendMessage("DoTrigger", string.Empty, SendMessageOptions.DontRequireReceiver);
                transform.parent.SendMessage("DoTrigger", "HitNoDmg", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    #endregion
}
