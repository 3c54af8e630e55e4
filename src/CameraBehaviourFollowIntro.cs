/*
 * Keeps the camera on one transform and can move it to another over a set time. NewCameraPositon
 * either takes the new transform at once or records it as the blend destination with its own
 * offset. During a blend, InternalUpdate runs the countdown on unscaled time and interpolates
 * between the current and new transforms, shaped by m_Tween. Once the countdown runs out, the
 * destination becomes the follow target, and FollowPoint keeps the camera at that target plus the
 * offset, facing the look-at transform when there is one.
 */
using UnityEngine;

//---------------------------------------------------------------------------
// Name: CameraBehaviourFollowIntro
// Desc:
//
//  See CameraMechanicBase for usage.
//---------------------------------------------------------------------------
public class CameraBehaviourFollowIntro : CameraBehaviour
{
    #region Variables
    [Header("~ Follow Intro ~")]
    public Transform m_CameraFollowTransform;
    public Transform m_CameraLookAtTransform;

    public AnimationCurve   m_Tween;

    /// <summary>
    /// The destination of the running blend; when null, the camera just follows
    /// m_CameraFollowTransform.
    /// </summary>
    private Transform       m_NewCameraTransform;

    private float           m_NewCameraTime;
    private float           m_NewCameraTimeDelta;
    #endregion
    private Vector3 m_NewOffset     = Vector3.zero;

    #region Exposed Variables
    public float    m_CameraMovementSpeed   = 1;
    public Vector3  m_Offset                = Vector3.zero;

    public float    m_PreCullFOV            = 70;
    #endregion


    #region Content
    //---------------------------------------------------------------------------
    // Name: InternalUpdate
    // Desc:
    //---------------------------------------------------------------------------
    public override void InternalUpdate()
    {
        if (m_CameraFollowTransform != null)
        {
            if (m_NewCameraTransform != null)
            {
                // Counted with unscaledDeltaTime, so a lowered or zero Time.timeScale does not
                // stall the blend.
                m_NewCameraTime -= Time.unscaledDeltaTime;
                if (m_NewCameraTime <= 0)
                {
                    m_CameraFollowTransform = m_NewCameraTransform;
                    m_Offset                = m_NewOffset;

                    m_NewCameraTransform    = null;

                    // Following the new target in this same frame keeps the previous blended pose
                    // from showing again.
                    FollowPoint();
                }
                else
                {
                    // Use t to determine where the blend has got to
                    float lDelta = 1.0f - (m_NewCameraTime * m_NewCameraTimeDelta);

                    // An lTime of 4 gives a reciprocal of 0.25; with 3 seconds left, progress is 1
                    // - 0.75 = 0.25, which m_Tween then remaps. Both transforms are read every
                    // frame, so either end may move during the blend.
                    m_Rotation = Quaternion.Slerp(m_CameraFollowTransform.rotation, m_NewCameraTransform.rotation, m_Tween.Evaluate(lDelta));
                    m_Position = Vector3.Slerp(m_CameraFollowTransform.position + m_Offset, m_NewCameraTransform.position + m_NewOffset, m_Tween.Evaluate(lDelta));
                }
            }
            else
            {
                FollowPoint();
            }
        }
    }

    //---------------------------------------------------------------------------
    // Name: FollowPoint
    // Desc:
    //---------------------------------------------------------------------------
    void FollowPoint()
    {
        // Nothing is written while the parent's x scale is under 1, so the previous pose stays.
        if (m_CameraFollowTransform.parent.localScale.x >= 1)
        {
            m_Position = m_CameraFollowTransform.position + m_Offset;

            if (m_CameraLookAtTransform != null)
            {
                Vector3 lRelativePos = m_CameraLookAtTransform.position - m_Position;
                // The rotation looks from the offset position toward the look-at point; without a
                // look-at transform, the follow transform's rotation is copied.
                m_Rotation = Quaternion.LookRotation(lRelativePos);
            }
            else
            {
                m_Rotation = m_CameraFollowTransform.rotation;
            }
        }
    }

    //---------------------------------------------------------------------------
    // Name: Reset
    // Desc:
    //---------------------------------------------------------------------------
    public override void Reset()
    {
        base.Reset();

        m_NewCameraTransform    = null;
        m_NewOffset             = Vector3.zero;
    }
    #endregion


    #region Misc
    //---------------------------------------------------------------------------
    // Name: BeginUse
    // Desc:
    //---------------------------------------------------------------------------
    public override void BeginUse()
    {
        base.BeginUse();
    }

    //---------------------------------------------------------------------------
    // Name: EndUse
    // Desc:
    //---------------------------------------------------------------------------
    public override void EndUse()
    {
        base.EndUse();
    }

    //---------------------------------------------------------------------------
    // Name: NewCameraPositon
    // Desc:
    //---------------------------------------------------------------------------
    public void NewCameraPositon( Transform lPos, Vector3 lOffset, float lTime )
    {
        if (lPos != null)
        {
            // With no current target, or a time of 0.01 or less, the camera switches at once
            // instead of blending, so the reciprocal below is never taken of a tiny or zero time.
            if ((m_CameraFollowTransform == null) || (lTime <= 0.01f))
            {
                m_CameraFollowTransform = lPos;
                m_Offset                = lOffset;
            }
            else
            {
                m_NewCameraTime          = lTime;
                m_NewCameraTimeDelta     = 1.0f / lTime;
                m_NewCameraTransform     = lPos;
                m_NewOffset              = lOffset;
            }
        }
    }
    #endregion
}
