/*
 * Keeps the camera behind the player at a fixed yaw offset, with a smoothed sideways position and
 * a tilt sway on top. The player's TiltAmount is eased into m_LocalTilt, which turns the camera by
 * m_SidewayRotation degrees per unit and shifts it right by m_SidewayScale per unit. The x of
 * CameraHeight is followed with SmoothDamp, starting from the x stored on the previous update.
 */
using UnityEngine;

//---------------------------------------------------------------------------
// Name: CameraBehaviourFollowCenterOld
// Desc:
//
//  See CameraMechanicBase for usage.
//---------------------------------------------------------------------------
public class CameraBehaviourFollowCenterOld : CameraBehaviour
{
    /// <summary>
    /// This field is static, so every instance of this class shares the last smoothed x, and Reset
    /// does not clear it.
    /// </summary>
    static float m_OldXPos      = 0;

    #region Variables
    [Range(-180, 180)]
    public float pitch;
    [Range(-180, 180)]
    public float m_YRoataionOffset;

    public AnimationCurve m_LaneDistanceCurve;
    #endregion
    
    private float m_LocalTilt     = 0;
    private float m_Velocity      = 0;

    #region Exposed Variables
    [Header("~ Follow ~")]
    public float height = 1f;
    public float distance = 3f;
    public float m_LerpSpeed = 0.5f;

    [SerializeField]
    private float m_SidewayScale    = .1f;
    [SerializeField]
    private float m_SidewayRotation = 5f;
    [SerializeField]
    private float m_TiltLerpSpeed   = 0.01f;
    #endregion

    #region Content
    //---------------------------------------------------------------------------
    // Name: InternalUpdate
    // Desc:
    //---------------------------------------------------------------------------
    public override void InternalUpdate()
    {
        base.InternalUpdate();

        // Eased with t equal to m_TiltLerpSpeed times deltaTime; with the default 0.01 at 60 fps,
        // that is about 0.00017 of the gap per frame.
        m_LocalTilt = Mathf.Lerp(m_LocalTilt, PlayerController.Instance.TiltAmount , m_TiltLerpSpeed * Time.deltaTime);

        // Set rotation (based on player orientation)
        Vector3 lLookDelta = Quaternion.Euler(0, m_YRoataionOffset, 0) * Vector3.forward;

        Vector3 lNewRotation;
        lNewRotation.x = pitch;
        lNewRotation.y = m_YRoataionOffset + m_LocalTilt * m_SidewayRotation;
        lNewRotation.z = 0;

        m_Rotation.eulerAngles = lNewRotation;

        // Set position (based on player height)
        lNewRotation    = PlayerController.Instance.CameraHeight;
        // m_Velocity carries SmoothDamp's state from frame to frame, and m_LerpSpeed is its
        // smoothing time in seconds.
        lNewRotation.x  = Mathf.SmoothDamp(m_OldXPos, lNewRotation.x, ref m_Velocity, m_LerpSpeed);
        lNewRotation.y += height;

        m_OldXPos = lNewRotation.x;
        
        m_Position = lNewRotation - lLookDelta * (distance * m_Controller.AspectScale);
        // Example: once the tilt settles at 1, the defaults turn the camera 5 degrees and move it
        // 0.1 units to the right.
        m_Position += Vector3.right * m_LocalTilt * m_SidewayScale;
    }

    //---------------------------------------------------------------------------
    // Name: Reset
    // Desc:
    //---------------------------------------------------------------------------
    public override void Reset()
    {
        base.Reset();

        if (m_Controller != null && m_Controller.FocusTransform)
        {
            m_Rotation = m_Controller.FocusTransform.localRotation * Quaternion.Euler(pitch, 0, 0);
            m_Position  = Vector3.zero;
        }

        // Only the tilt is cleared; m_Velocity and the shared x carry over into the next use.
        m_LocalTilt = 0;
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
    #endregion
}
