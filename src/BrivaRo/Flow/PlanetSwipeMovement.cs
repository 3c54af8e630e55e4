/*
 * Bolt unit that turns swiping in the planet menu on or off by writing its Allow Input value into
 * the menu controller's AllowSwiping flag.
 */
using Bolt;
using Ludiq;
using PlanetMenu;

namespace BrivaRo.Flow {

	[UnitCategory("Narrative/Planet")]
	[UnitOrder(1)]
	[UnitSurtitle("Planets")]
	[UnitShortTitle("Swipe Movement")]
	[UnitTitle("Planet Swipe Movement")]

	public class PlanetSwipeMovement : Unit {

		[DoNotSerialize][PortLabelHidden] public ControlInput Enter { get; private set; }
		[DoNotSerialize][PortLabelHidden] public ControlOutput Exit { get; private set; }
		[DoNotSerialize] [PortLabel("Allow Input")] public ValueInput AllowInput { get; private set; }

		protected override void Definition() {
			Enter = ControlInput("Enter", SetMovement);
			Exit = ControlOutput("Exit");
			Relation(Enter, Exit);

			// An unconnected Allow Input defaults to false, which disables swiping.
			AllowInput = ValueInput("AllowInput", false);
			Relation(AllowInput, Enter);
		}

		private void SetMovement(Bolt.Flow flow) {
			// Without a menu controller the flag is left untouched, but Exit still fires so the
			// graph carries on.
			if(PlanetMenuController.Instance == null) {
				UnityEngine.Debug.LogError("[PlanetSwipeMovement] Unable to find instance of PlanetMenuController.");
				flow.Invoke(Exit);
				return;
			}

			bool lAllowInput = AllowInput.GetValue<bool>();
			PlanetMenuController.Instance.AllowSwiping = lAllowInput;
			flow.Invoke(Exit);
		}
	}
}
