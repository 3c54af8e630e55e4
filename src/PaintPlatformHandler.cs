/*
 * Drives a paint-covered platform that drops into place when hit. EnableTarget lifts the target
 * transform by the fall height above its rest height and resets the timer. Hit is accepted only
 * while the collider is on the Enemy layer; it plays a sound, moves the collider to the Platforms
 * layer, lays a paint splat and scatter, and starts the timer. DoUpdate then lowers and rotates
 * the target along the two curves as the timer runs out.
 */
using AdvancedInspector;
using UnityEngine;


/// <summary>
/// Behavoir controller for a player triggered paint covered platform.
/// </summary>
[AdvancedInspector]
public class PaintPlatformHandler : TargetHandler
{
    [SerializeField] private float m_Time = 1.0f;
    [SerializeField] private AnimationCurve m_FallCurve;
    [SerializeField] private float m_FallHeight;
    [SerializeField] private AnimationCurve m_RotateCurve;
    [SerializeField] private float m_StartRotation;
    [SerializeField] private Transform m_TargetTransform;
    [SerializeField] private Collider m_Collider;
    [SerializeField] private GameObject m_Particle;

    [Expandable]
    [SerializeField] protected AudioPoolClip m_HitSound;
    [SerializeField] protected AudioSource m_AudioSource;

    private float m_Timer;
    private AssetToken m_SplatterObject;
    private ParticleSystem[] m_ParticlesystemList;
    private Color m_Color;
    private float m_MinY;
    private float m_MaxY;

    #region  protected Methods

    protected override void EnableTarget()
    {
        base.EnableTarget();

        m_SplatterObject = null;

        Vector3 lPos = m_TargetTransform.localPosition;
        // A reset of a platform still up (the level's ResetObject after its enable) keeps its rest
        // height, so it is not raised twice.
        if (lPos.y != m_MaxY)
        {
            m_MinY = lPos.y;
        }
        // Example: a rest height of 0 and a fall height of 5 put the platform at 5, which becomes
        // m_MaxY.
        lPos.y = m_MinY + m_FallHeight;
        m_MaxY  = lPos.y;
        m_TargetTransform.localPosition = lPos;
        m_TargetTransform.rotation = Quaternion.Euler(m_StartRotation, 0, 0);
        m_Timer = 0;

        // Cached the first time a particle object is present.
        if (m_Particle != null && m_ParticlesystemList == null)
        {
            m_ParticlesystemList = m_Particle.GetComponentsInChildren<ParticleSystem>();
        }
    }
    
    protected override void DisableTarget()
    {
        base.DisableTarget();
    }

    protected override void DoUpdate()
    {
        base.DoUpdate();
        if(m_Timer > 0)
        {
            m_Timer -= Time.deltaTime;
            if(m_Timer <= 0)
            {
                m_Timer = 0;
            }
            // Runs from 1 to 0 as the timer falls; m_Time 1 with 0.25 s left gives 0.25. A curve
            // value of 1 keeps the platform at m_MaxY, and 0 lands it at m_MinY.
            float lNormTimer = 1 / m_Time * m_Timer;
            Vector3 lPos = m_TargetTransform.localPosition;
            lPos.y = Mathf.Lerp(m_MinY, m_MaxY, m_FallCurve.Evaluate(lNormTimer));
            m_TargetTransform.localPosition = lPos;
            m_TargetTransform.rotation = Quaternion.Euler(-90 * m_RotateCurve.Evaluate(lNormTimer), 0, 0);
        }
    }
    #endregion

    #region Public Methods

    // Player hit this object, activate effects and start death sequence.
    public override void Hit()
    {
        if (m_Collider.gameObject.layer == (int)LayersEnum.Enemy)
        {
            m_HitSound.PlayClip(m_AudioSource);

            // With the layer changed, the check above fails, so later hits do nothing until the
            // layer is Enemy again.
            m_Collider.gameObject.layer = (int)LayersEnum.Platforms;
            m_Timer = m_Time;

            // PaintSplat can return null when the pool is empty, so the splat is placed only
            // when one was given.
            m_SplatterObject = SingletonMonoBehaviour<PaintManager>.Instance.PaintSplat(m_Color, 0.1f);
            if (m_SplatterObject != null)
            {
                m_SplatterObject.assetTransform.parent = transform;
                m_SplatterObject.assetTransform.localRotation = Quaternion.Euler(-90, 0, 0);
                m_SplatterObject.assetTransform.localPosition = Vector3.zero;


                m_SplatterObject.assetGameObject.SetActive(true);
            }

            // Three more splats are scattered around the platform and shown 0.1 to 0.3 s later.
            SingletonMonoBehaviour<PaintManager>.Instance.SplatterScatter(transform, m_Color, 3, 0.1f, 0.3f);
        }
    }

    public override void OnCollisionEnter(Collision collision)
    {
        // Any collision except one with an object named Sweeper counts as a hit.
        if(collision.gameObject.name != "Sweeper")
        {
            Hit();
        }
    }

    #endregion
}
