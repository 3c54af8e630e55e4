using Bolt;
using ZenveVio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ShipRooms;
using Game.UI;

namespace ShipRooms {

/// <summary>
/// Nursery room that plays a warp-in effect after an upgrade and then reveals the beans.
/// </summary>
public class NurseryRoom : ShipRoomBase {
    [SerializeField]
    private float m_TimeBetweenWarpAndBeans;

	protected override void PostUpgradeSuccessActions() {
        base.PostUpgradeSuccessActions();
        // Runs after the base steps, so input is already unlocked when the warp starts.
        StartWarpIn();
    }
    
    protected override void UpgradeFailureCallback(string lFailureReason) {
        base.UpgradeFailureCallback(lFailureReason);
    }

    /// <summary>
    /// Start the hub animation to warp in the beans.
    /// </summary>
    public void StartWarpIn() {
        // Activates every NurseryWarpIn under this room.
        ZenveVio.UnknowReceiverExtension.UnknownReceiver<NurseryWarpIn>(transform, (NurseryWarpIn lWarpIn) => {
            ActivateWarpIn(lWarpIn);
        }, true);
        // Beans appear m_TimeBetweenWarpAndBeans seconds after the warp starts.
        StartCoroutine(ShowBeansAfterWarp());
    }

    private void ActivateWarpIn(NurseryWarpIn lWarpIn) {
        lWarpIn.ActivateChildObjects();
    }

    /// <summary>
    /// Show the beans after the warp in has completed.
    /// </summary>
    public void ShowBeans() {
        ZenveVio.UnknowReceiverExtension.UnknownReceiver<ShipDoodleBeanActivator>(transform, (ShipDoodleBeanActivator lDoodleBeanObject) => {
            if (lDoodleBeanObject is NurseryWarpIn) return;
            ActivateDoodleBeans(lDoodleBeanObject);
        }, true);

        // Reset the number of beans collect since the ship was last upgraded
        User.Instance.SetSettingCloud("BeansCollectedSinceShip", 0);
    }

    private void ActivateDoodleBeans(ShipDoodleBeanActivator lDoodleBeanObject) {
        lDoodleBeanObject.ActivateChildObjects();
    }
    
    private IEnumerator ShowBeansAfterWarp() {
        yield return new WaitForSeconds(m_TimeBetweenWarpAndBeans);
        ShowBeans();
    }
}

}
