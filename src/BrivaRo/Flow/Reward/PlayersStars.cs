/*
 * Bolt value unit with no control ports that outputs the game controller's PlayersStarsCollected
 * count whenever its Stars port is read.
 */
using Bolt;
using Ludiq;

namespace BrivaRo.Flow.Reward {

	[UnitCategory("Narrative/Reward")]
	[UnitOrder(1)]
	[UnitSurtitle("Players Stars")]
	[UnitShortTitle("Get")]
	[UnitTitle("Players Stars")]
	public class PlayersStars : Unit {

		[DoNotSerialize] [PortLabelHidden] public ValueOutput Stars { get; private set; }

		protected override void Definition() {
			Stars = ValueOutput("Stars", Get);
		}

		private int Get(Recursion lRecursion) {
			return GameController.Instance.PlayersStarsCollected;
		}
	}
}
