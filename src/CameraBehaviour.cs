/*
 * Adds two things to the base camera behaviour. BeginUse pushes this behaviour's configured
 * control state to the player controller before marking itself in use. OriantationCallback picks
 * the portrait or landscape field of view for the device's current orientation.
 */
using UnityEngine;

//---------------------------------------------------------------------------
// Name: CameraBehaviour
// Desc:
//
//  See CameraMechanicBase for usage.
//---------------------------------------------------------------------------
public class CameraBehaviour : CameraBehaviourBase
{
    /// <summary>
    /// This control state is applied to PlayerController.Instance each time the behaviour begins
    /// use.
    /// </summary>
    [SerializeField]
    protected eControlState m_ControlsState;

    #region Unity
    //---------------------------------------------------------------------------
    // Name: Start	
    // Desc:
    //---------------------------------------------------------------------------
    public virtual void Start()
    {
    }
    #endregion

    #region Misc
    //---------------------------------------------------------------------------
    // Name: BeginUse
    // Desc:
    //---------------------------------------------------------------------------
    public override void BeginUse()
    {
        PlayerController.Instance.ControlState = m_ControlsState;
        base.BeginUse();
    }

    //---------------------------------------------------------------------------
    // Name: OriantationCallback
    // Desc:
    //---------------------------------------------------------------------------
    public virtual void OriantationCallback(DeviceOrientation lScreenOrientation)
    {
        // Face-up, face-down and unknown orientations match no case, so fieldOfView keeps its last
        // value. For example, laying the device flat keeps the portrait or landscape value it
        // already had.
        switch (lScreenOrientation)
        {
            case DeviceOrientation.Portrait:
            case DeviceOrientation.PortraitUpsideDown:
                fieldOfView = m_FeldOfViewPortrait;
                break;             
            case DeviceOrientation.LandscapeLeft:
            case DeviceOrientation.LandscapeRight:
                fieldOfView = m_FeldOfViewLandscape;
                break;
        }
    }
    #endregion
}
