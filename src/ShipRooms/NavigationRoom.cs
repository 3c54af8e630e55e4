/*
 * A ship room whose upgrade success and failure overrides simply defer to the ShipRoomBase
 * behaviour.
 */
using ZenveVio;
using UnityEngine;
using ShipRooms;
using Game.UI;

namespace ShipRooms {
public class NavigationRoom : ShipRoomBase {
	protected override void PostUpgradeSuccessActions() {
        base.PostUpgradeSuccessActions();
    }
    
    protected override void UpgradeFailureCallback(string lFailureReason) {
        base.UpgradeFailureCallback(lFailureReason);
    }
}

}
