/*
 * Bolt value unit with no control ports that outputs the game controller's
 * PlayersDoodleBeansCollected count whenever its Beans port is read.
 */
using Bolt;
using Ludiq;

namespace BrivaRo.Flow.Reward {

	[UnitCategory("Narrative/Reward")]
	[UnitOrder(1)]
	[UnitSurtitle("Players Beans")]
	[UnitShortTitle("Get")]
	[UnitTitle("Players Beans")]

	public class PlayersBeans : Unit {

		[DoNotSerialize] [PortLabelHidden] public ValueOutput Beans { get; private set;}

		protected override void Definition() {
			Beans = ValueOutput("Beans", Get);
		}

		private int Get(Recursion lRecursion) {
			return GameController.Instance.PlayersDoodleBeansCollected;
		}
	}
}
