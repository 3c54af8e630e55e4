/*
 * Bolt unit that pushes a navigation HUD onto the UI manager and fixes it on the given planet and
 * sector indices, then fires Out at once.
 */
using Bolt;
using Ludiq;

namespace BrivaRo.Flow {

	[UnitCategory("Narrative/Planet")]
	[UnitOrder(0)]
	[UnitShortTitle("Focus")]
	[UnitSubtitle("On Sector")]
	[UnitTitle("Focus On Sector")]

	public class FocusOnSector : Unit {

		[DoNotSerialize] [PortLabelHidden] public ControlInput In { get; private set; }
		[DoNotSerialize] [PortLabelHidden] public ControlOutput Out { get; private set; }
		[DoNotSerialize] [PortLabel("Planet")] public ValueInput Planet { get; private set; }
		[DoNotSerialize] [PortLabel("Sector")] public ValueInput Sector { get; private set; }

		protected override void Definition () {
			In = ControlInput("In", Operation);
			Out = ControlOutput("Out");
			Relation(In, Out);

			Planet = ValueInput("Planet", 0);
			Relation(Planet, In);

			Sector = ValueInput("Sector", 0);
			Relation(Sector, In);
		}

		private void Operation(Bolt.Flow lFlow) {
			Game.UI.NavigationHUD lHUD = ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Push<Game.UI.NavigationHUD>();
			// The pushed HUD is set up before Out fires, so nodes after Out see it already
			// configured.
			lHUD.InitialSetupFixedSector(Planet.GetValue<int>(), Sector.GetValue<int>());
			lFlow.Invoke(Out);
		}
	}
}
