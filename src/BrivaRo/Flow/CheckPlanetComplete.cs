/*
 * Bolt unit that branches on whether a planet's last level is complete. It looks up a planet by
 * index in entry 0 of the level manager and fires True or False.
 */
using Bolt;
using Ludiq;

namespace BrivaRo.Flow {

	[UnitCategory("Narrative/Planet")]
	[UnitOrder(0)]
	[UnitShortTitle("Check")]
	[UnitSubtitle("Planet Complete")]
	[UnitTitle("Check Planet Complete")]

	public class CheckPlanetComplete : Unit {

		[DoNotSerialize] [PortLabelHidden] public ControlInput In { get; private set; }
		[DoNotSerialize] [PortLabel("True")] public ControlOutput True { get; private set; }
		[DoNotSerialize] [PortLabel("False")] public ControlOutput False { get; private set; }
		[DoNotSerialize] [PortLabel("Planet")] public ValueInput Planet { get; private set; }

		protected override void Definition () {
			In = ControlInput("In", Operation);
			True = ControlOutput("True");
			Relation(In, True);
			False = ControlOutput("False");
			Relation(In, False);

			// An unconnected Planet port reads as index 0.
			Planet = ValueInput("Planet", 0);
			Relation(Planet, In);
		}

		private void Operation(Bolt.Flow lFlow) {
			LevelManagerNamespace.Planet lPlanet = ZenveVio.Singleton<LevelManagerNamespace.LevelManager>.Instance[0][Planet.GetValue<int>()];
			// A missing planet logs an error and takes the False branch.
			if(lPlanet == null) {
				UnityEngine.Debug.LogError("Unable to find planet of index "+Planet.GetValue<int>());
				lFlow.Invoke(False);
				return;
			}

			// Only the final level of the final sector is checked. For a planet with 3 sectors
			// whose last holds 5 levels, that is sector 2, level 4, and earlier levels are never
			// inspected.
			LevelManagerNamespace.Sector lFinalSector = lPlanet[lPlanet.Length-1];
			LevelManagerNamespace.LevelField lFinalLevel = lFinalSector[lFinalSector.Length-1];

			if(lFinalLevel.PersistentData.LevelComplete == true) {
				lFlow.Invoke(True);
			}
			else {
				lFlow.Invoke(False);
			}
		}
	}
}
