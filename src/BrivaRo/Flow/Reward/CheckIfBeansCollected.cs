/*
 * Bolt unit that branches on the user's stored "BeansCollectedSinceShip" setting, firing True only
 * for a positive count.
 */
using Bolt;
using Ludiq;

namespace BrivaRo.Flow.Reward {

	[UnitCategory("Narrative/Reward")]
	[UnitOrder(1)]
	[UnitSurtitle("Beans Collected")]
	[UnitShortTitle("Check")]
	[UnitTitle("Check Beans Collected")]
	public class CheckIfBeansCollected : Unit {

		[DoNotSerialize] [PortLabelHidden] public ControlInput Enter { get; private set; }
		[DoNotSerialize] [PortLabel("True")] public ControlOutput True { get; private set; }
		[DoNotSerialize] [PortLabel("False")] public ControlOutput False { get; private set; }

		protected override void Definition() {
			Enter = ControlInput("Enter", CheckBeansCollected);
			True = ControlOutput("True");
			Relation(Enter, True);
			False = ControlOutput("False");
			Relation(Enter, False);
		}

		private void CheckBeansCollected(Bolt.Flow flow) {
			// A missing setting takes False, the same as a count that is not positive.
			if (User.Instance.GetSetting("BeansCollectedSinceShip", out int lBeansCollected) == false) {
				flow.Invoke(False);
				return;
			}

			// For example, 0 or -2 go to False and 3 goes to True.
			if (lBeansCollected <= 0) {
				flow.Invoke(False);
				return;
			}

			flow.Invoke(True);
		}
	}
}
