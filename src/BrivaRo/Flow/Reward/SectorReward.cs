/*
 * Bolt unit that gives the end-of-sector reward through the game controller for the first sector
 * in the level manager's rewards list, then fires Exit.
 */
using Bolt;
using LevelManagerNamespace;
using Ludiq;

namespace BrivaRo.Flow.Reward {

	[UnitCategory("Narrative/Reward")]
	[UnitOrder(1)]
	[UnitSurtitle("Sector")]
	[UnitShortTitle("Give Reward")]
	[UnitTitle("Give Sector Reward")]

	public class SectorReward : Unit {

		[DoNotSerialize] [PortLabelHidden]	public ControlInput Enter { get; private set; }
		[DoNotSerialize] [PortLabelHidden]	public ControlOutput Exit { get; private set; }

		protected override void Definition() {
			Enter = ControlInput("Enter", GiveReward);
			Exit = ControlOutput("Exit");
			Relation(Enter, Exit);
		}

		private void GiveReward(Bolt.Flow flow) {
			// Only entry 0 is rewarded per pass. Check Sector Complete takes True only when this
			// same list is non-null and non-empty.
			Sector lSector = ZenveVio.Singleton<LevelManager>.Instance.GetSectorsWithRewards[0];
			if(lSector != null) {
				GameController.Instance.RewardPlayerAtEndOfSector(lSector);
			}
			else {
				UnityEngine.Debug.LogError("[SectorReward] Unable to find sector to give reward for.");
			}
			flow.Invoke(Exit);
		}
	}
}
