/*
 * A flow node that puts the cockpit's navigation screen into its static state, then continues. It
 * finds the room by the ID "Cockpit" each time it is entered. Exit fires straight after the call,
 * without waiting.
 */
using Bolt;
using Ludiq;
using ShipRooms;

namespace BrivaRo.Flow.Ship
{
	[UnitCategory ("Narrative/Ship")]
	[UnitOrder (1)]
	[UnitSurtitle ("Navigation Machine")]
	[UnitShortTitle ("Static Screen")]
	[UnitTitle ("Show Nav Static Screen")]

	public class ShowStaticNavigationScreen : Unit
	{
		#region Private Members

		#endregion

		#region Public Accessors

		public ShowStaticNavigationScreen ()
		{
		}

		// Control Inputs
		[PortLabelHidden]
		[DoNotSerialize]
		public ControlInput Enter { get; private set; }

		// Control Outputs
		[PortLabelHidden]
		[DoNotSerialize]
		public ControlOutput Exit { get; private set; }

		#endregion

		#region Public Methods
		#endregion

		#region Unit Implementation

		protected override void Definition ()
		{
			Enter = ControlInput ("Enter", DisplayStaticScreen);
			Exit = ControlOutput ("Exit");

			Relation (Enter, Exit);
		}
		#endregion

		#region Private Methods

		private void DisplayStaticScreen (Bolt.Flow flow)
		{
			// The cast gives null when the room is missing or of another type, and the screen call
			// is then skipped.
			CockpitRoom room = ShipRoomManager.Instance.GetShipRoomByID ("Cockpit") as CockpitRoom;

			if (room != null)
			{
				room.ShowStaticScreen ();
			}

			// Control always continues, even when no cockpit was found.
			flow.Invoke (Exit);
		}
		#endregion
	}
}
