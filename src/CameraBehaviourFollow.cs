/*
 * A chase camera behind the player that follows the lane's interpolated orientation. Each update
 * builds a look direction from the lane's pitch and yaw. It then measures the gap between
 * CameraHeight.x and the player's LaneOffset and passes that gap through two curves: one adds
 * extra yaw, the other sets the sideways position. Finally the camera is pulled back along the
 * look direction by distance, scaled by the controller's AspectScale.
 */
using UnityEngine;

//---------------------------------------------------------------------------
// Name: CameraBehaviourFollow
// Desc:
//
//  See CameraMechanicBase for usage.
//---------------------------------------------------------------------------
public class CameraBehaviourFollow : CameraBehaviour
{
    #region Variables
    [Range(-180, 180)]
    public float pitch;

    [Range(-180, 180)]
    public float m_YRoataionOffset;

    [Range(-10f, 10f)]
    public float m_FocusOffset;

    public bool m_StaticHeight;
    #endregion

    #region Exposed Variables
    [Header("~ Follow ~")]
    public float height = 1f;
    public float distance = 3f;
    
    public AnimationCurve m_LaneRotationCurve;
    public float m_LaneRotation;
    public AnimationCurve m_LaneDistanceCurve;
    #endregion

    #region Content
    //---------------------------------------------------------------------------
    // Name: InternalUpdate
    // Desc:
    //---------------------------------------------------------------------------
    public override void InternalUpdate()
    {
        base.InternalUpdate();

        // Set rotation (based on player orientation)

        Vector3 lInterpolatedEuler = PlayerController.Instance.InterpolatedLaneOrientation.eulerAngles;

        // A unit vector along the lane's pitch and yaw plus the yaw offset; the camera is later
        // placed distance units behind the target point along it.
        Vector3 lLookDelta = Quaternion.Euler(lInterpolatedEuler.x, lInterpolatedEuler.y + m_YRoataionOffset, 0) * Vector3.forward;

        float lLaneOffset   = PlayerController.Instance.LaneOffset;
        // A signed gap. The curves are evaluated on its size and the sign is put back afterwards,
        // so they only need a positive range. Example: CameraHeight.x of 1 and LaneOffset of 2
        // give -1, so the yaw becomes m_YRoataionOffset minus curve(1) times m_LaneRotation.
        float lLaneOffsetLerp = PlayerController.Instance.CameraHeight.x - lLaneOffset;

        Vector3 lNewRotation;
        if (lLaneOffsetLerp < 0)
            lNewRotation.y = m_YRoataionOffset + -m_LaneRotationCurve.Evaluate(Mathf.Abs(lLaneOffsetLerp))*m_LaneRotation;
        else
            lNewRotation.y = m_YRoataionOffset + m_LaneRotationCurve.Evaluate(lLaneOffsetLerp)*m_LaneRotation;

        lNewRotation.x = -lInterpolatedEuler.x + pitch;
        lNewRotation.z = 0;
        
        m_Rotation.eulerAngles = lNewRotation;

        // Set position (based on player height)

        lNewRotation = Vector3.zero;
        // From here on lNewRotation is reused as a position vector, starting at the configured
        // height.
        lNewRotation.y = height;

        if (!m_StaticHeight)
        {
            // Adding CameraHeight fills in y and z. The next lines overwrite x, so CameraHeight.x
            // only counts through the gap above.
            lNewRotation += PlayerController.Instance.CameraHeight;

            if (lLaneOffsetLerp < 0)
                lNewRotation.x = -m_LaneDistanceCurve.Evaluate(Mathf.Abs(lLaneOffsetLerp));
            else
                lNewRotation.x = m_LaneDistanceCurve.Evaluate(lLaneOffsetLerp);

            // Continuing the example, x ends up as 2 minus the distance curve evaluated at 1.
            lNewRotation.x += lLaneOffset;
            
            m_Position = lNewRotation - lLookDelta * (distance * m_Controller.AspectScale);
            // Moves the camera along the lane direction, without the yaw offset, by m_FocusOffset
            // (between -10 and 10).
            m_Position += Quaternion.Euler(lInterpolatedEuler.x, lInterpolatedEuler.y, 0) * (Vector3.forward * m_FocusOffset);
        }
        else
        {
            // With static height, CameraHeight and the distance curve are ignored, and the camera
            // is anchored to CurrentLanePosition plus height.
            m_Position = PlayerController.Instance.CurrentLanePosition + lNewRotation - lLookDelta * (distance * m_Controller.AspectScale);
        }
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
