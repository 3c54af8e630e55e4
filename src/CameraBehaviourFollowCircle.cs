/*
 * Turns an external CameraPoint transform toward the lane heading while keeping this behaviour's
 * own pose at a set height and distance. Each update eases CameraPoint's local yaw toward the
 * lane's interpolated yaw with SmoothDamp, taking the shorter way round. m_Position is set to
 * CameraHeight's y and z plus height and distance, with x held at zero. m_Rotation is only set in
 * BeginUse and Reset, not every frame.
 */
using UnityEngine;

//---------------------------------------------------------------------------
// Name: CameraBehaviourFollowCircle
// Desc:
//
//  See CameraMechanicBase for usage.
//---------------------------------------------------------------------------
public class CameraBehaviourFollowCircle : CameraBehaviour
{
    #region Variables
    [Header("~ Follow ~")]
    public Transform CameraPoint;
    [Range(-180, 180)]
    public float pitch;

    public AnimationCurve m_LaneDistanceCurve;
    #endregion

    private float yVelocity    = 0;

    #region Exposed Variables
    public float height         = 1f;
    public float distance       = 3f;
    public float m_LerpSpeed    = 0.5f;
    #endregion

    #region Content
    //---------------------------------------------------------------------------
    // Name: InternalUpdate
    // Desc:
    //---------------------------------------------------------------------------
    public override void InternalUpdate()
    {
        base.InternalUpdate();

        Vector3 cameraRot = CameraPoint.localRotation.eulerAngles;

        // Euler angles come back between 0 and 360, and shifting by 360 keeps the difference
        // within 180 so the turn goes the shorter way. Example: a camera at 350 and a lane at 10
        // differ by 340, so the camera becomes -10 and eases 20 degrees up to 10.
        if (cameraRot.y - PlayerController.Instance.InterpolatedLaneOrientation.eulerAngles.y > 180)
            cameraRot.y -= 360;
        else if (cameraRot.y - PlayerController.Instance.InterpolatedLaneOrientation.eulerAngles.y < -180)
            cameraRot.y += 360;

        cameraRot.y = Mathf.SmoothDamp(cameraRot.y, PlayerController.Instance.InterpolatedLaneOrientation.eulerAngles.y, ref yVelocity, m_LerpSpeed);

        CameraPoint.localRotation = Quaternion.Euler(cameraRot);

        m_Position.x = 0;
        m_Position.y = PlayerController.Instance.CameraHeight.y + height;
        m_Position.z = PlayerController.Instance.CameraHeight.z + distance;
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
            m_Position = Vector3.zero;
        }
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

        // A pitch-only rotation that stays fixed while this behaviour is in use.
        m_Rotation = Quaternion.Euler(pitch, 0, 0);
        CameraPoint.localPosition = Vector3.zero;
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
