/*
 * Bolt unit that branches on whether the level manager reports any sectors with rewards. It fires
 * True for a non-empty list and False otherwise.
 */
using System.Collections.Generic;
using Bolt;
using LevelManagerNamespace;
using Ludiq;

namespace BrivaRo.Flow.Reward {

	[UnitCategory("Narrative/Reward")]
	[UnitOrder(1)]
	[UnitSurtitle("Sector Complete")]
	[UnitShortTitle("Check")]
	[UnitTitle("Check Sector Complete")]
	public class CheckIfSectorComplete : Unit {

		[DoNotSerialize] [PortLabelHidden] public ControlInput Enter { get; private set; }
		[DoNotSerialize] [PortLabel("True")] public ControlOutput True { get; private set; }
		[DoNotSerialize] [PortLabel("False")] public ControlOutput False { get; private set; }

		protected override void Definition() {
			Enter = ControlInput("Enter", SectorCompleteCheck);
			True = ControlOutput("True");
			Relation(Enter, True);
			False = ControlOutput("False");
			Relation(Enter, False);
		}

		private void SectorCompleteCheck(Bolt.Flow flow) {
			List<Sector> lSectors = ZenveVio.Singleton<LevelManager>.Instance.GetSectorsWithRewards;
			// Null and empty lists are handled alike. A list holding one sector is enough for
			// True, and which sector it is does not matter here.
			if(lSectors == null || lSectors != null && lSectors.Count == 0) {
				flow.Invoke(False);
				return;
			}

			flow.Invoke(True);
		}
	}
}
