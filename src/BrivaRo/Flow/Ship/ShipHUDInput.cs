/*
 * Bolt unit that enables or disables ship HUD input through the game controller. It calls
 * AllowShipHUDInput for true and PreventShipHUDInput for false, then fires Exit.
 */
using Bolt;
using Ludiq;

namespace BrivaRo.Flow.Ship {

	[UnitCategory("Narrative/Ship")]
	[UnitOrder(1)]
	[UnitSurtitle("Ship HUD")]
	[UnitShortTitle("Input")]
	[UnitTitle("Ship HUD Input")]

	public class ShipHUDInput : Unit {
		[DoNotSerialize] [PortLabelHidden] public ControlInput Enter { get; private set; }
		[DoNotSerialize] [PortLabelHidden] public ControlOutput Exit { get; private set; }
		[DoNotSerialize] [PortLabel("Allow Input")] public ValueInput AllowInput { get; private set; }

		protected override void Definition () {
			Enter = ControlInput("Enter", SetTouchControl);
			Exit = ControlOutput("Exit");
			Relation(Enter, Exit);

			// The false default means an unconnected Allow Input disables HUD input.
			AllowInput = ValueInput("AllowInput", false);
			Relation(AllowInput, Enter);
		}

		private void SetTouchControl(Bolt.Flow flow) {
			bool lAllowInput = AllowInput.GetValue<bool>();
			if(lAllowInput) {
				GameController.Instance.AllowShipHUDInput();
			}
			else {
				GameController.Instance.PreventShipHUDInput();
			}

			flow.Invoke(Exit);
		}
	}
}
