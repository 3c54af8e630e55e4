/*
 * Bolt value unit that outputs a ship room's CurrentLevel, reading the room from its input when
 * Level is requested.
 */
using Bolt;
using Ludiq;
using ShipRooms;

namespace BrivaRo.Flow.Ship {

	[UnitCategory("Narrative/Ship")]
	[UnitOrder(1)]
	[UnitSurtitle("Ship Room")]
	[UnitShortTitle("Level")]
	[UnitTitle("Ship Room Level")]

	public class RoomLevel : Unit {

		[DoNotSerialize] [PortLabel("Ship Room")] public ValueInput Room { get; private set; }
		[DoNotSerialize] [PortLabel("Level")] public ValueOutput Level { get; private set; }

		protected override void Definition() {
			Room = ValueInput("Room", (ShipRoomBase)null);
			Level = ValueOutput("Level", Get);
			Relation(Room, Level);
		}

		private int Get(Recursion lRecursion) {
			ShipRoomBase lRoom = Room.GetValue<ShipRoomBase>();

			// A null room logs an error and yields 0, so downstream comparisons see level 0
			// instead of failing.
			if(lRoom == null) {
				UnityEngine.Debug.LogError("[CheckRoomLevel]Ship Room value is null.");
				return 0;
			}

			return lRoom.CurrentLevel;
		}
	}
}
