/*
 * Aims a fixed-angle camera at the player during a water death. X follows the camera-height point
 * through SmoothDamp, and Y follows the player model's world height. InternalUpdate writes the
 * inherited m_Rotation and m_Position, and Reset seeds them from the controller's focus transform.
 */
using UnityEngine;

public class CameraBehaviourFollowWaterDeath : CameraBehaviour
{
    [Range(-180f, 180f)]
    public float pitch;

    [Range(-180f, 180f)]
    public float m_YRoataionOffset;

    public AnimationCurve m_LaneDistanceCurve;
    /// <summary>
    /// Static, so the smoothed X is shared by every instance of this behaviour and carries over
    /// between uses rather than restarting.
    /// </summary>
    private static float m_OldXPos = 0.0f;

    [Header("~ Follow ~")]
    public float height = 1f;
    public float distance = 3f;
    public float m_LerpSpeed = 0.5f;

    private float m_Velocity;

    public CameraBehaviourFollowWaterDeath()
    {
    }


    public override void InternalUpdate()
    {
        base.InternalUpdate();
        Vector3 m_tDelta = (Quaternion.Euler(0f, m_YRoataionOffset, 0f) * Vector3.forward);
        Vector3 m_tVector3 = new Vector3
        {
            x = pitch,
            y = m_YRoataionOffset,
            z = 0f
        };
        m_Rotation.eulerAngles = m_tVector3;
        m_tVector3 = SingletonMonoBehaviour<PlayerController>.Instance.CameraHeight;
        // Smoothing starts from the previous frame's shared X, with m_Velocity holding the
        // SmoothDamp state.
        m_tVector3.x = Mathf.SmoothDamp(m_OldXPos, m_tVector3.x, ref m_Velocity, m_LerpSpeed);
        // Y ignores CameraHeight and uses the model transform's world Y plus height.
        m_tVector3.y = SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position.y + height;
        m_OldXPos = m_tVector3.x;
        // The camera sits distance times AspectScale back along the yaw-rotated forward direction.
        m_Position = m_tVector3 - m_tDelta * (distance * m_Controller.AspectScale);
    }

    public override void Reset()
    {
        base.Reset();
        if (m_Controller != null && m_Controller.FocusTransform)
        {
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
