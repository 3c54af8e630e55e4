/*
 * A camera that faces back toward the player. Its yaw is the lane yaw plus 180 plus
 * m_YRoataionOffset. Its position starts at CameraHeight plus the x, y and z offsets and is moved
 * distance units ahead along the lane. The position is then swung around CameraHeight by
 * subtracting the pivot, rotating and adding it back, so it turns about the player instead of the
 * world origin.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

//---------------------------------------------------------------------------
// Name: CameraBehaviourFollowBoss
// Desc:
//
//  See CameraMechanicBase for usage.
//---------------------------------------------------------------------------
public class CameraBehaviourFollowBoss : CameraBehaviour
{
    #region Variables
    [Header("~ Follow Boss ~")]
    public float xOffset;
    public float yOffset;
    public float zOffset;
    public float distance;
    [Range(-180, 180)]
    public float pitch;
    [Range(-180, 180)]
    public float roll;
    [Range(-180, 180)]
    public float m_YRoataionOffset;
    public bool m_SwitchLanes   = false;
    #endregion


    #region Private
    /// <summary>
    /// Scratch vectors reused every frame; m_tVector3 first holds the Euler angles and then the
    /// offsets.
    /// </summary>
    private Vector3 m_tVector3  = Vector3.zero;
    private Vector3 m_tDelta    = Vector3.zero;
    private Vector3 m_tLaneOrientation = Vector3.zero;
    private Vector3 m_tScrtchVector    = Vector3.zero;
    #endregion


    #region Updates
    //---------------------------------------------------------------------------
    // Name: InternalUpdate
    // Desc:
    //---------------------------------------------------------------------------
    public override void InternalUpdate()
    {
        m_tLaneOrientation = PlayerController.Instance.InterpolatedLaneOrientation.eulerAngles;

        // Update rotation
        m_tDelta = Quaternion.Euler(m_tLaneOrientation.x, m_tLaneOrientation.y, 0) * -Vector3.forward;


        // Example: a lane yaw of 90 with no offset gives 270, the opposite heading, so the camera
        // looks back along the lane.
        m_tVector3.y = m_tLaneOrientation.y + 180 + m_YRoataionOffset;
        m_tVector3.x = -m_tLaneOrientation.x + pitch;
        m_tVector3.z = roll;
        
        m_Rotation.eulerAngles = m_tVector3;


        // Update position
        m_tVector3 = Vector3.zero;

        m_tVector3.x = xOffset;
        m_tVector3.y = yOffset;
        m_tVector3.z = zOffset;

        if (m_SwitchLanes)
        {
            m_Position  = PlayerController.Instance.CameraHeight + m_tVector3 - m_tDelta * distance;

            m_Position -= PlayerController.Instance.CameraHeight;
            m_Position  = Quaternion.Euler(m_tVector3) * m_Position;
            m_Position += PlayerController.Instance.CameraHeight;
        }
        else
        {
            // The pivot is copied into m_tScrtchVector so the same point is subtracted and added
            // back around the rotation.
            m_Position = m_tScrtchVector = PlayerController.Instance.CameraHeight;

            // m_tDelta points backward along the lane, so subtracting it times distance moves the
            // camera ahead of the player.
            m_Position += m_tVector3 - m_tDelta * distance;

            m_tVector3 = Vector3.zero;
            // Rotating the position by the same yaw offset that was added to the heading keeps the
            // camera facing the pivot as it swings around.
            m_tVector3.y = m_YRoataionOffset;
            
            m_Position -= m_tScrtchVector;
            m_Position  = Quaternion.Euler(m_tVector3) * m_Position;
            m_Position += m_tScrtchVector;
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
            // Update rotation
            m_Rotation = m_Controller.FocusTransform.localRotation * Quaternion.Euler(pitch, 0, 0);


            // Update position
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
    }
    #endregion
}
