/*
 * A flow node that reveals the beans in a given nursery room, either through the warp-in sequence
 * or by showing them directly. Both values are read when control enters, then Exit fires
 * immediately. The node does not wait for any animation to complete.
 */
using Bolt;
using Ludiq;
using ShipRooms;

namespace BrivaRo.Flow.Ship
{
	[UnitCategory ("Narrative/Ship")]
	[UnitOrder (1)]
	[UnitSurtitle ("Beans")]
	[UnitShortTitle ("Show")]
	[UnitTitle ("ShowBeans")]

	public class ShowBeans : Unit
	{
		#region Private Members

		#endregion

		#region Public Accessors

		public ShowBeans ()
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

		// Value Inputs
		[PortLabel ("Nursery Room")]
		[DoNotSerialize]
		public ValueInput Room { get; private set; }

		[PortLabel ("Show Warp")]
		[DoNotSerialize]
		public ValueInput ShowWarp { get; private set; }

		#endregion

		#region Public Methods
		#endregion

		#region Unit Implementation

		protected override void Definition ()
		{
			Enter = ControlInput ("Enter", SetupBeans);
			Exit = ControlOutput ("Exit");

			Relation (Enter, Exit);

			// Assign values to ports
			Room = ValueInput<NurseryRoom> ("Room", null);
			// Defaults to true, so the warp-in path is chosen unless the port is set to false.
			ShowWarp = ValueInput<bool> ("ShowWarp", true);

			// Assign relations between ports
			Relation (Room, Enter);
			Relation (ShowWarp, Enter);
		}
		#endregion

		#region Private Methods

		private void SetupBeans (Bolt.Flow flow)
		{
			// There is no null check here, so an unwired room fails at the call below.
			NurseryRoom nursery = Room.GetValue<NurseryRoom> ();
			bool warp = ShowWarp.GetValue<bool> ();

			// Only one of the two room calls runs, chosen by the ShowWarp input.
			if (warp)
			{
				nursery.StartWarpIn ();
			} else
			{
				nursery.ShowBeans ();
			}

			flow.Invoke (Exit);
		}
		#endregion
	}
}
