/*
 * Bolt unit that passes a planet index and a sector index to the planet menu controller's
 * Transition, then fires Out.
 */
using Bolt;
using Ludiq;
using PlanetMenu;

namespace BrivaRo.Flow {

	[UnitCategory("Narrative/Planet")]
	[UnitOrder(0)]
	[UnitShortTitle("Transition")]
	[UnitSubtitle("To Planet")]
	[UnitTitle("Transition To Planet")]

	public class TransitionToPlanet : Unit {

		[DoNotSerialize] [PortLabelHidden] public ControlInput In { get; private set; }
		[DoNotSerialize] [PortLabelHidden] public ControlOutput Out { get; private set; }
		[DoNotSerialize] [PortLabel("Planet")] public ValueInput Planet { get; private set; }
		[DoNotSerialize] [PortLabel("Sector")] public ValueInput Sector { get; private set; }

		protected override void Definition () {
			In = ControlInput("In", Operation);
			Out = ControlOutput("Out");
			Relation(In, Out);

			// Both indices default to 0 when their ports are unconnected.
			Planet = ValueInput("Planet", 0);
			Relation(Planet, In);

			Sector = ValueInput("Sector", 0);
			Relation(Sector, In);
		}

		private void Operation(Bolt.Flow lFlow) {
			// Out is invoked right after Transition returns, and the unit waits on no callback
			// from it.
			PlanetMenuController.Instance.Transition(Planet.GetValue<int>(), Sector.GetValue<int>());
			lFlow.Invoke(Out);
		}
	}
}
