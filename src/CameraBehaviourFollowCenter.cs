/*
 * A camera that swings around the player to follow the direction of movement. Each update measures
 * the signed angle between world forward and PlayerMovementVector, eases m_Degrees toward it and
 * clamps it to plus or minus m_MaxCameraAngle, then uses it as the yaw. The position is a
 * height-and-distance offset, rotated by that yaw and the pitch and added to CameraHeight. Reset
 * sets m_Degrees straight to the clamped angle.
 */
using UnityEngine;

//---------------------------------------------------------------------------
// Name: CameraBehaviourFollowCenter
// Desc:
//
//  See CameraMechanicBase for usage.
//---------------------------------------------------------------------------
public class CameraBehaviourFollowCenter : CameraBehaviour
{
    #region Variables
    [Range(-180, 180)]
    public float m_Pitch;
    /// <summary>
    /// The current smoothed yaw in degrees; it is kept between frames and set again by Reset.
    /// </summary>
    private float m_Degrees;
    #endregion

    #region Exposed Variables
    [Header("~ Follow ~")]
    public float m_Height = 1f;
    public float m_Distance = 3f;

    [SerializeField]
    private float m_MaxCameraAngle = 30;
    [SerializeField]
    private float m_CameraBlend = 3f;
    #endregion
    
    #region Content
    //---------------------------------------------------------------------------
    // Name: Start
    // Desc:
    //---------------------------------------------------------------------------
    private void Start()
    {
        base.Start();
    }

    //---------------------------------------------------------------------------
    // Name: InternalUpdate
    // Desc:
    //---------------------------------------------------------------------------
    public override void InternalUpdate()
    {
        base.InternalUpdate();

        // Find where the player is compared to the camera
        float lAngle = Vector3.Angle(Vector3.forward, PlayerController.Instance.PlayerMovementVector);

        // Vector3.Angle has no sign and gives 0 to 180, so a negative x turns it into a leftward
        // angle.
        if (PlayerController.Instance.PlayerMovementVector.x < 0)
            lAngle = -lAngle;

        // A lerp by deltaTime times the blend closes that share of the gap each frame; for
        // example, 3 at 60 fps closes 5 percent.
        m_Degrees = Mathf.Lerp(m_Degrees, lAngle, Time.deltaTime * m_CameraBlend);
        // Example: moving along (1, 0, 1) gives 45 degrees, which is clamped to 30 with the
        // default limit.
        m_Degrees = Mathf.Clamp(m_Degrees, -m_MaxCameraAngle, m_MaxCameraAngle);

        // Set rotation (based on player orientation)
        Vector3 lEuler;
        lEuler.x = m_Pitch;
        lEuler.y = m_Degrees;
        lEuler.z = 0;

        m_Rotation = Quaternion.Euler(lEuler);

        // Set position (based on player height)
        lEuler = Vector3.zero;

        lEuler.y += m_Height;
        lEuler.z -= m_Distance * m_Controller.AspectScale;

        // Rotating the (0, height, -distance) offset by the full rotation keeps the camera behind
        // the look direction and tilted by the pitch.
        lEuler = m_Rotation * lEuler;

        m_Position = PlayerController.Instance.CameraHeight + lEuler;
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
            m_Rotation = m_Controller.FocusTransform.localRotation * Quaternion.Euler(m_Pitch, 0, 0);

            m_Position = Vector3.zero;
        }

        // Find where the player is compared to the camera
        float lAngle = Vector3.Angle(Vector3.forward, PlayerController.Instance.PlayerMovementVector);

        if (PlayerController.Instance.PlayerMovementVector.x < 0)
            lAngle = -lAngle;

        // There is no easing here, so the first frame after Reset starts at the player's current
        // heading.
        m_Degrees = Mathf.Clamp(lAngle, -m_MaxCameraAngle, m_MaxCameraAngle);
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
