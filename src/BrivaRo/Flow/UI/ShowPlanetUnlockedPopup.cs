/*
 * A popup node that shows the planet-unlocked popup for a planet index and waits for it to close.
 * The planet is fetched by indexing into the level manager's first entry. A missing planet is
 * logged and the graph moves on without a popup. Either way, the graph continues through the
 * ContinueFlow action built by the base class.
 */
using LevelManagerNamespace;
using Bolt;
using ZenveVio;
using ZenveVio.UI;
using Game.UI;
using Ludiq;

namespace BrivaRo.Flow.UI
{
	[UnitCategory ("Narrative/UI")]
	[UnitOrder (0)]
	[UnitShortTitle ("Show")]
	[UnitSubtitle ("Planet Unlocked Popup")]
	[UnitTitle ("Planet Unlocked Popup")]

	public class ShowPlanetUnlockedPopup : ShowUIPanel
	{
		#region Private Members
		#endregion

		#region Public Accessors

		public ShowPlanetUnlockedPopup ()
		{
		}

		// Value Inputs
		[PortLabelHidden]
		[DoNotSerialize]
		public ValueInput Planet { get; private set; }
		#endregion

		#region Public Methods
		#endregion

		#region Unit Implementation 

		protected override void Definition ()
		{
			base.Definition ();

			// Assign values to ports
			Planet = ValueInput<int> ("Planet", 0);

			// Assign relations between ports
			Relation (Planet, Enter);
		}

		protected override void Await (Bolt.Flow lFlow)
		{
			// Creates ContinueFlow, which both branches below use.
			base.Await (lFlow);

			// Two indexers are used: entry 0 of the level manager, then the planet at the input
			// index within it.
			Planet lPlanet = LevelManager.Instance [0] [(int)Planet.GetValue ()];

			if (lPlanet == null)
			{
				UnityEngine.Debug.LogError ("Unable to find planet of index " + Planet.GetValue ());
				// The graph keeps going even when the planet is missing, through the deferred flow
				// rather than the entering one.
				ContinueFlow ();
				return;
			}

			PlanetUnlockedPopup lPopup = UIManager.Instance.Push<PlanetUnlockedPopup> ();

			// The popup calls ContinueFlow when it is done, and that resumes the graph.
			lPopup.InitialSetup (lPlanet, ContinueFlow);
		}
		#endregion

		#region Private Methods
		#endregion
	}
}
