/*
 * Base class for the camera behaviours. Each behaviour works out a target pose in m_Position and
 * m_Rotation during InternalUpdate, and InterpolateUpdateResults copies that pose onto its own
 * transform as local values. Reset must run first, because it caches the transform into
 * m_Transform, which InterpolateUpdateResults uses. Here BeginUse and EndUse only flip m_InUse,
 * and subclasses extend them.
 */
using UnityEngine;

//---------------------------------------------------------------------------
// Name: CameraBehaviourBase
// Desc:
//
//  See CameraMechanicBase for usage.
//---------------------------------------------------------------------------
public class CameraBehaviourBase : MonoBehaviour
{
    /// <summary>
    /// The owning controller is set from code, not the inspector, and subclasses read
    /// FocusTransform and AspectScale from it.
    /// </summary>
    [HideInInspector]
    public CameraController m_Controller;

    [SerializeField]
    private bool m_OverrideInterpolation = false;
    [SerializeField]
    private AnimationCurve m_InterpolationCurve;

    /// <summary>
    /// InternalUpdate produces this pose and InterpolateUpdateResults applies it, as position and
    /// rotation local to the parent.
    /// </summary>
    protected Vector3 m_Position;
    protected Quaternion m_Rotation;
    protected bool m_InUse = false;
    /// <summary>
    /// The portrait and landscape values, each between 1 and 179 degrees, are copied into
    /// fieldOfView by the orientation handling in CameraBehaviour.
    /// </summary>
    [Range(1, 179)]
    [SerializeField]
    protected float m_FeldOfViewPortrait = 60;
    [Range(1, 179)]
    [SerializeField]
    protected float m_FeldOfViewLandscape = 60;

    #region Variables
    [Range(1, 179)]
    public float fieldOfView = 60;

    public float transitionTime = 1;

    public bool m_AllowShake = true;
    #endregion


    #region Content
    /// <summary>
    /// Read-only access to the inspector settings; this class never uses them itself.
    /// </summary>
    public bool UseCustomInterpolation => m_OverrideInterpolation;
    public AnimationCurve InterpolationCurve => m_InterpolationCurve;

    // Declare components and shortcurs to components
    public Transform m_Transform { get; protected set; }
    #endregion

    #region Updates
    //---------------------------------------------------------------------------
    // Name: InternalUpdate
    // Desc:
    //---------------------------------------------------------------------------
    public virtual void InternalUpdate()
    {

    }

    //---------------------------------------------------------------------------
    // Name: InterpolateUpdateResults
    // Desc:
    //---------------------------------------------------------------------------
    public virtual void InterpolateUpdateResults()
    {
        m_Transform.localPosition = m_Position;
        m_Transform.localRotation = m_Rotation;
    }
    #endregion

    #region Misc
    //---------------------------------------------------------------------------
    // Name: Reset
    // Desc:
    //---------------------------------------------------------------------------
    public virtual void Reset()
    {
        // Reset component and shortcut references
        m_Transform = transform;
        // Rotation goes back to identity but m_Position is left alone, so subclasses that need a
        // fresh position set it in their own Reset.
        m_Rotation = Quaternion.identity;
    }

    //---------------------------------------------------------------------------
    // Name: BeginUse
    // Desc:
    //---------------------------------------------------------------------------
    public virtual void BeginUse()
    {
        m_InUse = true;
    }

    //---------------------------------------------------------------------------
    // Name: EndUse
    // Desc:
    //---------------------------------------------------------------------------
    public virtual void EndUse()
    {
        m_InUse = false;
    }
    #endregion
}
