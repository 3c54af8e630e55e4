/*
 * Bolt unit that switches ship-hub camera movement on or off. A true Allow Input calls
 * AllowCameraMovement and false calls PreventCameraMovement, then Exit fires.
 */
using Bolt;
using Ludiq;

namespace BrivaRo.Flow.Ship {

	[UnitCategory("Narrative/Ship")]
	[UnitOrder(1)]
	[UnitSurtitle("Ship")]
	[UnitShortTitle("Camera Movement")]
	[UnitTitle("Ship Camera Movement")]

	public class ShipCameraMovement : Unit {

		[DoNotSerialize] [PortLabelHidden] public ControlInput Enter { get; private set; }
		[DoNotSerialize] [PortLabelHidden] public ControlOutput Exit { get; private set; }
		[DoNotSerialize] [PortLabel("Allow Input")] public ValueInput AllowInput { get; private set; }

		protected override void Definition () {
			Enter = ControlInput("Enter", SetCameraMovement);
			Exit = ControlOutput("Exit");
			Relation(Enter, Exit);

			// An unconnected Allow Input defaults to false, which prevents camera movement.
			AllowInput = ValueInput("AllowInput", false);
			Relation(AllowInput, Enter);
		}

		private void SetCameraMovement(Bolt.Flow flow) {
			// With no hub controller nothing changes, but Exit still fires so the graph continues.
			if(ShipHubController.Instance == null) {
				UnityEngine.Debug.LogError("[ShipCameraMovement] Unable to find instance of ShipHubController.");
				flow.Invoke(Exit);
				return;
			}

			bool lAllowInput = AllowInput.GetValue<bool>();
			if(lAllowInput) {
				ShipHubController.Instance.AllowCameraMovement();
			}
			else {
				ShipHubController.Instance.PreventCameraMovement();
			}

			flow.Invoke(Exit);
		}
	}
}
