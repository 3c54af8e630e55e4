/*
 * Bolt unit that pauses the graph until the planet menu controller invokes its
 * ActiveCounterCallback, then fires Exit on a new flow.
 */
using Bolt;
using Ludiq;
using PlanetMenu;

namespace BrivaRo.Flow {

	[UnitCategory("Narrative/Planet")]
	[UnitOrder(1)]
	[UnitSurtitle("Counter Press")]
	[UnitShortTitle("Wait")]
	[UnitTitle("Wait For Counter Press")]

	public class WaitForCounterPress : Unit {

		[DoNotSerialize]	[PortLabelHidden]	public ControlInput Enter { get; private set; }
		[DoNotSerialize]	[PortLabelHidden]	public ControlOutput Exit { get; private set; }

		protected override void Definition() {
			Enter = ControlInput("Enter", SetObject);
			Exit = ControlOutput("Exit");
			Relation(Enter, Exit);
		}

		private void SetObject(Bolt.Flow flow) {
			// With no controller, Exit fires at once so the graph does not stall.
			if (PlanetMenuController.Instance == null) {
				UnityEngine.Debug.LogError("[WaitForCounterPress] Unable to find instance of PlanetMenuController.");
				flow.Invoke(Exit);
				return;
			}

			// The incoming flow ends without Exit. Exit fires later on this new flow, whenever the
			// controller calls the stored delegate.
			Bolt.Flow lNewFlow = Bolt.Flow.New();
			PlanetMenuController.Instance.ActiveCounterCallback = delegate { Continue(lNewFlow); };
		}

		protected void Continue(Bolt.Flow flow) {
			flow.Invoke(Exit);
		}
	}
}
