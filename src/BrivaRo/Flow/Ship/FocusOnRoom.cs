/*
 * Bolt unit that asks a ship room to focus and holds back Exit until the room calls the callback
 * passed to Bolt_FocusOnRoom. Nodes after Exit therefore run only once that callback fires.
 */
using Bolt;
using Ludiq;
using ShipRooms;

namespace BrivaRo.Flow.Ship {

	[UnitCategory("Narrative/Ship")]
	[UnitOrder(1)]
	[UnitSurtitle("Ship Room")]
	[UnitShortTitle("Focus")]
	[UnitTitle("Focus On Room")]

	public class FocusOnRoom : Unit {

		[DoNotSerialize]	[PortLabelHidden]	public ControlInput Enter { get; private set; }
		[DoNotSerialize]	[PortLabelHidden]	public ControlOutput Exit { get; private set; }
		[DoNotSerialize]	[PortLabel("Ship Room")]	public ValueInput Room { get; private set; }

		protected override void Definition() {
			Enter = ControlInput("Enter", RoomFocus);
			Exit = ControlOutput("Exit");
			Relation(Enter, Exit);

			Room = ValueInput("Room", (ShipRoomBase) null);
			Relation(Room, Enter);
		}

		private void RoomFocus(Bolt.Flow flow) {
			ShipRoomBase lRoom = Room.GetValue<ShipRoomBase>();
			// A null room skips the wait and fires Exit at once on the incoming flow.
			if (lRoom == null) {
				UnityEngine.Debug.LogError("[FocusOnRoom] Room value has not been set so unable to focus on room.");
				flow.Invoke(Exit);
				return;
			}

			// The incoming flow ends here without Exit. A fresh flow is made so Exit can be
			// invoked later from inside the callback.
			Bolt.Flow lNewFlow = Bolt.Flow.New();
			lRoom.Bolt_FocusOnRoom(delegate { Continue(lNewFlow); });
		}

		protected void Continue(Bolt.Flow flow) {
			flow.Invoke(Exit);
		}
	}
}
