/*
 * Defines a flow-graph unit that, on entry, reads a ship room from its value port and continues
 * out of True or False by that room's ReadyToUpgrade result; an unset room logs an error and takes
 * False.
 */
using Bolt;
using Ludiq;
using ShipRooms;
using UnityEngine;

namespace BrivaRo.Flow.Ship {

	/// <summary>
	/// Branches on the given room's ReadyToUpgrade result.
	/// </summary>
	[UnitCategory("Narrative/Ship")]
	[UnitOrder(1)]
	[UnitSurtitle("Ship Room")]
	[UnitShortTitle("Can Upgrade")]
	[UnitTitle("Ship Room Can Upgrade")]

	public class RoomReadyToUpgrade : Unit {
		[DoNotSerialize]	[PortLabelHidden]	public ControlInput Enter { get; private set; }
		[DoNotSerialize]	[PortLabel("True")]	public ControlOutput True { get; private set; }
		[DoNotSerialize]	[PortLabel("False")]	public ControlOutput False { get; private set; }
		[DoNotSerialize]	[PortLabel("Ship Room")]	public ValueInput Room { get; private set; }

		protected override void Definition() {
			Enter = ControlInput("Enter", ReadyToUpgrade);
			True = ControlOutput("True");
			Relation(Enter, True);
			False = ControlOutput("False");
			Relation(Enter, False);

			// With a null default, an unconnected Room port yields null and so takes the error
			// path.
			Room = ValueInput("Room", (ShipRoomBase) null);
			// Declares that the Enter handler depends on Room's value.
			Relation(Room, Enter);
		}

		private void ReadyToUpgrade(Bolt.Flow flow) {
			ShipRoomBase lRoom = Room.GetValue<ShipRoomBase>();
			// A missing room logs an error and goes to False, matching RoomAffordUpgrade.
			if(lRoom == null) {
				Debug.LogError("[RoomReadyToUpgrade] Room value has not been set so unable to check costs.");
				flow.Invoke(False);
				return;
			}

			if(lRoom.ReadyToUpgrade()) {
				flow.Invoke(True);
			}
			else {
				flow.Invoke(False);
			}
		}
	}
}
