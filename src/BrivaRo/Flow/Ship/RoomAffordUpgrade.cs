/*
 * Bolt unit that branches on whether a ship room can afford an upgrade. It hands the cost check to
 * the room's AffordUpgrade and routes its answer to True or False.
 */
using Bolt;
using Ludiq;
using ShipRooms;

namespace BrivaRo.Flow.Ship {

	[UnitCategory("Narrative/Ship")]
	[UnitOrder(1)]
	[UnitSurtitle("Ship Room")]
	[UnitShortTitle("Afford Upgrade")]
	[UnitTitle("Ship Room Afford Upgrade")]

	public class RoomAffordUpgrade : Unit {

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

			// The room port defaults to null, so the graph must supply a room. A null room is
			// caught when the unit runs.
			Room = ValueInput("Room", (ShipRoomBase) null);
			Relation(Room, Enter);
		}

		private void ReadyToUpgrade(Bolt.Flow flow) {
			ShipRoomBase lRoom = Room.GetValue<ShipRoomBase>();
			// A missing room logs an error and goes to False: no room, no upgrade to afford.
			if (lRoom == null) {
				UnityEngine.Debug.LogError("[RoomAffordUpgrade] Room value has not been set so unable to check costs.");
				flow.Invoke(False);
				return;
			}

			// Each path fires exactly one output per entry. AffordUpgrade returning true fires
			// True, and false fires False.
			if (lRoom.AffordUpgrade()) {
				flow.Invoke(True);
			}
			else {
				flow.Invoke(False);
			}
		}
	}
}
