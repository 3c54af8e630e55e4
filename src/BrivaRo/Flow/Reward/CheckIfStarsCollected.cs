/*
 * Bolt unit that branches on the user's stored "StarsCollectedSinceShip" setting, firing True only
 * for a positive count.
 */
using Bolt;
using Ludiq;

namespace BrivaRo.Flow.Reward {

	[UnitCategory("Narrative/Reward")]
	[UnitOrder(1)]
	[UnitSurtitle("Stars Collected")]
	[UnitShortTitle("Check")]
	[UnitTitle("Check Stars Collected")]
	public class CheckIfStarsCollected : Unit {

		[DoNotSerialize] [PortLabelHidden] public ControlInput Enter { get; private set; }
		[DoNotSerialize] [PortLabel("True")] public ControlOutput True { get; private set; }
		[DoNotSerialize] [PortLabel("False")] public ControlOutput False { get; private set; }

		protected override void Definition() {
			Enter = ControlInput("Enter", CheckStarsCollected);
			True = ControlOutput("True");
			Relation(Enter, True);
			False = ControlOutput("False");
			Relation(Enter, False);
		}

		private void CheckStarsCollected(Bolt.Flow flow) {
			// A missing setting takes False, the same as a count that is not positive.
			if(User.Instance.GetSetting("StarsCollectedSinceShip", out int lStarsCollected) == false) {
				flow.Invoke(False);
				return;
			}

			// For example, 0 or -1 go to False and 4 goes to True.
			if(lStarsCollected <= 0) {
				flow.Invoke(False);
				return;
			}

			flow.Invoke(True);
		}
	}
}
