/*
 * A flow node that pauses the graph until the player clicks a chosen in-room object. Entering only
 * registers a click callback. The incoming flow ends there, and Exit later fires on a fresh flow
 * created up front and captured by the callback.
 */
using System;
using Bolt;
using Ludiq;
using ShipRooms;

namespace BrivaRo.Flow.Ship
{
	[UnitCategory ("Narrative/Ship")]
	[UnitOrder (1)]
	[UnitSurtitle ("Ship Object")]
	[UnitShortTitle ("Interaction")]
	[UnitTitle ("Ship Object Interaction")]

	public class SpecificObjectInteraction : Unit
	{
		#region Private Members

		#endregion

		#region Public Accessors

		public SpecificObjectInteraction ()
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
		[PortLabel ("Room Object")]
		[DoNotSerialize]
		public ValueInput Object { get; private set; }
		#endregion

		#region Public Methods
		#endregion

		#region Unit Implementation

		protected override void Definition ()
		{
			Enter = ControlInput ("Enter", SetObject);
			Exit = ControlOutput ("Exit");

			Relation (Enter, Exit);

			// Assign values to ports
			Object = ValueInput<InRoomObject> ("Object", null);

			// Assign relations between ports
			Relation (Object, Enter);
		}
		#endregion

		#region Private Methods

		private void SetObject (Bolt.Flow flow)
		{
			// A new flow is needed because the entering flow is done once SetObject returns
			// without invoking Exit.
			Bolt.Flow newFlow = Bolt.Flow.New ();

			InRoomObject roomObject = Object.GetValue<InRoomObject> ();
			// This assignment replaces any callback already on the object, so only the most recent
			// node waiting on it will continue.
			roomObject.ShipClickCallback = () => { Continue (newFlow); };
		}

		/// <summary>
		/// Runs from the click callback and resumes the graph through Exit on the captured flow.
		/// </summary>
		protected void Continue (Bolt.Flow flow)
		{
			flow.Invoke (Exit);
		}
		#endregion
	}
}
