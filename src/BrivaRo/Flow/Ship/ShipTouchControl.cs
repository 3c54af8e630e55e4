/*
 * A flow node that switches touch input on the ship hub on or off according to a boolean input,
 * and then continues. It reads the hub through its singleton at the moment the node is entered,
 * and it keeps the graph moving even when the hub is missing.
 */
using Bolt;
using Ludiq;

namespace BrivaRo.Flow.Ship
{
	[UnitCategory ("Narrative/Ship")]
	[UnitOrder (1)]
	[UnitSurtitle ("Ship")]
	[UnitShortTitle ("Touch Control")]
	[UnitTitle ("Ship Touch Control")]

	public class ShipTouchControl : Unit
	{
		#region Private Members

		#endregion

		#region Public Accessors

		public ShipTouchControl ()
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
		[PortLabel ("Allow Input")]
		[DoNotSerialize]
		public ValueInput AllowInput { get; private set; }

		#endregion

		#region Public Methods
		#endregion

		#region Unit Implementation

		protected override void Definition ()
		{
			Enter = ControlInput ("Enter", SetTouchControl);
			Exit = ControlOutput ("Exit");

			Relation (Enter, Exit);

			// Assign values to ports
			AllowInput = ValueInput ("AllowInput", false);

			// Assign relations between ports
			Relation (AllowInput, Enter);
		}
		#endregion

		#region Private Methods

		private void SetTouchControl (Bolt.Flow flow)
		{
			if (SingletonMonoBehaviour<ShipHubController>.Instance == null)
			{
				// The log tag differs from this class's name; search for it as written.
				UnityEngine.Debug.LogError ("[ShipCameraMovement] Unable to find instance of ShipHubController.");

				// The flow continues even without a hub, so the graph never stalls here.
				flow.Invoke (Exit);
				return;
			}

			// Evaluated only on entry, so later changes to the input have no effect until the node
			// runs again.
			bool allowInput = AllowInput.GetValue<bool> ();

			if (allowInput)
			{
				SingletonMonoBehaviour<ShipHubController>.Instance.AllowTouchInput ();
			} else
			{
				SingletonMonoBehaviour<ShipHubController>.Instance.PreventTouchInput ();
			}

			flow.Invoke (Exit);
		}
		#endregion
	}
}
