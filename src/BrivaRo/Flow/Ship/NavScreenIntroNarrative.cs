/*
 * A flow node that starts the cockpit's intro narrative and then continues straight away. It looks
 * the room up by the ID "Cockpit" each time it is entered. It does not wait for the narrative to
 * finish.
 */
using Bolt;
using Ludiq;
using ShipRooms;

namespace BrivaRo.Flow.Ship
{
	[UnitCategory ("Narrative/Ship")]
	[UnitOrder (1)]
	[UnitSurtitle ("Nav Screen")]
	[UnitShortTitle ("Intro Narrative")]
	[UnitTitle ("Intro Narrative")]

	public class NavScreenIntroNarrative : Unit
	{
		#region Private Members

		#endregion

		#region Public Accessors

		public NavScreenIntroNarrative ()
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
			// The "as" cast gives null when the room is missing or is not a CockpitRoom, and the
			// null check below skips the call in that case.
			CockpitRoom cockpit = ShipRoomManager.Instance.GetShipRoomByID ("Cockpit") as CockpitRoom;

			if (cockpit != null)
			{
				cockpit.StartIntroNarrative ();
			}

			// Exit fires whether or not a cockpit was found.
			flow.Invoke (Exit);
		}
		#endregion
	}
}
