/*
 * Places a follow camera behind the player's camera-height point at a fixed pitch and yaw,
 * smoothing only its sideways X movement. InternalUpdate writes the m_Rotation and m_Position
 * inherited from CameraBehaviour, and Reset seeds them from the controller's focus transform. Both
 * read m_Controller, so the controller must be assigned before either is called.
 */
using UnityEngine;

public class CameraBehaviourFollowRocket : CameraBehaviour
{
    [Range(-180f, 180f)]
    public float pitch;

    [Range(-180f, 180f)]
    public float m_YRoataionOffset;

    public AnimationCurve m_LaneDistanceCurve;

    [Header("~ Follow ~")]
    public float height = 1f;
    public float distance = 3f;
    public float m_LerpSpeed = 0.5f;
    public float m_XScale = 1f;

    private Vector3 m_tVector3 = Vector3.zero;
    private Vector3 m_tDelta = Vector3.zero;
    private Vector3 m_tLaneOrientation = Vector3.zero;

    private float yVelocity;
    private float m_SmoothedX;

    public CameraBehaviourFollowRocket()
    {
    }

    public override void InternalUpdate()
    {
        base.InternalUpdate();

        // Cleared every frame, so the lane terms below add nothing and only pitch and
        // m_YRoataionOffset shape the view.
        m_tLaneOrientation = Vector3.zero;

        // Unit forward direction turned by the yaw offset; the camera is pushed back along it.
        m_tDelta = (Quaternion.Euler(m_tLaneOrientation.x, m_tLaneOrientation.y + m_YRoataionOffset, 0f) * Vector3.forward);
        m_tVector3.x = -m_tLaneOrientation.x + pitch;
        m_tVector3.y = m_YRoataionOffset;
        m_tVector3.z = 0f;
        m_Rotation.eulerAngles = m_tVector3;

        m_tVector3 = SingletonMonoBehaviour<PlayerController>.Instance.CameraHeight;
        // SmoothDamp treats m_LerpSpeed as a smoothing time and keeps the X velocity in yVelocity
        // between frames. m_XScale scales the target X before smoothing.
        m_SmoothedX = Mathf.SmoothDamp(m_SmoothedX, SingletonMonoBehaviour<PlayerController>.Instance.CameraHeight.x * m_XScale, ref yVelocity, m_LerpSpeed);
        m_tVector3.x = m_SmoothedX;
        m_tVector3.y += height;

        // With yaw 0 the delta is (0,0,1), so distance 3 and AspectScale 1.5 put the camera 4.5
        // units behind the target on Z.
        m_Position = m_tVector3 - m_tDelta * (distance * m_Controller.AspectScale);

    }

    public override void Reset()
    {
        base.Reset();
        if (m_Controller != null && m_Controller.FocusTransform)
        {
            // The pitch is added on top of the focus transform's local rotation. The position is
            // zeroed until the first InternalUpdate.
            m_Rotation = m_Controller.FocusTransform.localRotation * Quaternion.Euler(pitch, 0f, 0f);
            m_Position = Vector3.zero;
        }
    }

    public override void BeginUse()
    {
        base.BeginUse();
    }

    public override void EndUse()
    {
        base.EndUse();
    }
}
