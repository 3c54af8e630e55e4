/*
 * Sets up replicator machine items and reveals them according to the room level. On Start it
 * passes two callbacks to UnknownReceiver for ReplicatorMachine: one calls SetupItem and one shows
 * items. After each successful upgrade it passes the show callback again, so a level that has just
 * been reached reveals its items.
 */
using Bolt;
using ZenveVio;
using UnityEngine;
using ShipRooms;
using Game.UI;

namespace ShipRooms {
public class ReplicatorRoom : ShipRoomBase {
    private void Start() {
        ZenveVio.UnknowReceiverExtension.UnknownReceiver<ReplicatorMachine>(transform, (ReplicatorMachine lReplicatorMachine) => {
            SetupReplicatorItem(lReplicatorMachine);
        }, true);
        ZenveVio.UnknowReceiverExtension.UnknownReceiver<ReplicatorMachine>(transform, (ReplicatorMachine lReplicatorMachine) => {
            ShowReplicatorItem(lReplicatorMachine);
        }, false);
    }

	protected override void PostUpgradeSuccessActions() {
        base.PostUpgradeSuccessActions();

        ZenveVio.UnknowReceiverExtension.UnknownReceiver<ReplicatorMachine>(transform, (ReplicatorMachine lReplicatorMachine) => {
            ShowReplicatorItem(lReplicatorMachine);
        }, false);
    }
    
    protected override void UpgradeFailureCallback(string lFailureReason) {
        base.UpgradeFailureCallback(lFailureReason);
    }
    
    private void SetupReplicatorItem(ReplicatorMachine lReplicatorMachine) {
        lReplicatorMachine.SetupItem();
    }
    
    private void ShowReplicatorItem(ReplicatorMachine lReplicatorMachine) {
        // Shows an item only once the room level reaches its UnlockLevel. For example, UnlockLevel
        // 2 stays hidden at level 1 and shows from level 2 on. Nothing here hides an item that is
        // already shown.
        if(lReplicatorMachine.UnlockLevel <= m_CurrentLevel) {
            lReplicatorMachine.ShowItem();
        }
    }
}

}
