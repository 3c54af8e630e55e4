/*
 * Each InternalUpdate copies the world position and rotation of m_CameraFollowTransform into the
 * camera pose, with no offset, blending or look-at. The base class then applies that pose to this
 * behaviour's own transform as local values. The offset and timing fields are not read by any of
 * the methods here, and Reset only clears the stored offset on top of the base reset.
 */
using UnityEngine;

//---------------------------------------------------------------------------
// Name: CameraBehaviourFollowNode
// Desc:
//
//  See CameraMechanicBase for usage.
//---------------------------------------------------------------------------
public class CameraBehaviourFollowNode : CameraBehaviour
{
    #region Variables
    [Header("~ Follow Cutscene ~")]
    public Transform m_CameraFollowTransform;
    public AnimationCurve   m_Tween;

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
        // Read fresh each frame, so the camera moves with the followed transform without lag.
        m_Position = m_CameraFollowTransform.position;
        m_Rotation = m_CameraFollowTransform.rotation;
    }

    //---------------------------------------------------------------------------
    // Name: FollowPoint
    // Desc:
    //---------------------------------------------------------------------------
    void FollowPoint()
    {
    }

    //---------------------------------------------------------------------------
    // Name: Reset
    // Desc:
    //---------------------------------------------------------------------------
    public override void Reset()
    {
        base.Reset();

        // The base Reset sets the rotation back to identity and this clears the offset; the
        // position stays until the next InternalUpdate overwrites it.
        m_NewOffset = Vector3.zero;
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
