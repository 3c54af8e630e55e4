/*
 * A flow node that holds the graph until the navigation room's star machine reports that its
 * animation is done. Entering only installs a callback on the machine. Exit later fires on a fresh
 * flow captured by that callback.
 */
using ZenveVio;
using ShipRooms;
using Bolt;
using Ludiq;

namespace BrivaRo.Flow.Ship
{
	[UnitCategory ("Narrative/Ship")]
	[UnitOrder (1)]
	[UnitSurtitle ("Sector Unlock")]
	[UnitShortTitle ("Wait")]
	[UnitTitle ("Wait For Sector Unlock")]

	public class WaitForSectorUnlock : Unit
	{
		#region Private Members
		#endregion

		#region Public Accessors

		public WaitForSectorUnlock ()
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
			Enter = ControlInput ("Enter", SetObject);
			Exit = ControlOutput ("Exit");

			Relation (Enter, Exit);
		}
		#endregion

		#region Private Methods

		private void SetObject (Bolt.Flow flow)
		{
			// A new flow is made because the entering one ends when this method returns without
			// invoking Exit.
			Bolt.Flow newFlow = Bolt.Flow.New ();

			ShipRoomBase navigationRoom = ShipRoomManager.Instance.GetShipRoomByID ("Navigation");

			// If the room or the machine is missing, no callback is set and Exit never fires, so
			// the graph stops here.
			if (navigationRoom != null)
			{
				// The room object is looked up by the ID "StarMachine", and the StarMachine
				// component is taken from it.
				StarMachine starMachine = navigationRoom.GetRoomObjectByID ("StarMachine").GetComponent<StarMachine> ();

				if (starMachine != null)
				{
					// This replaces any earlier callback, so only the latest waiting node resumes.
					starMachine.PostAnimationCallback = () => { Continue (newFlow); };
				}
			}
		}

		protected void Continue (Bolt.Flow flow)
		{
			flow.Invoke (Exit);
		}
		#endregion
	}
}
