/*
 * A popup node that shows a sector reward popup for the first sector the level manager lists as
 * having rewards. The popup appears only when that sector has a reward item at index 0. When no
 * sector or no item is found, it logs an error and fires Exit on the entering flow, so the graph
 * still continues.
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
	[UnitOrder (1)]
	[UnitShortTitle ("Show")]
	[UnitTitle ("Sector Reward Popup")]
	[UnitSurtitle ("Sector Reward Popup")]
    public class ShowSectorRewardPopup : ShowUIPanel
    {
		#region Private Members
		#endregion

		#region Public Accessors

		public ShowSectorRewardPopup ()
		{
		}
		#endregion

		#region Public Methods
		#endregion

		#region Unit Implementation 

		/// <summary>
		/// Adds no ports of its own, so only the base Enter and Exit exist.
		/// </summary>
		protected override void Definition ()
		{
			base.Definition ();
		}

		protected override void Await (Bolt.Flow flow)
		{
			base.Await (flow);

			// Only the first listed sector is handled on each run.
			Sector lSector = LevelManager.Instance.GetSectorsWithRewards [0];

			if (lSector == null)
			{
				UnityEngine.Debug.LogError ("[ShowSectorRewardPopup] Unable to find sector to give reward for.");
				// In the failure paths Exit fires on the incoming flow, while the success path
				// resumes later through ContinueFlow.
				flow.Invoke (Exit);
				return;
			}

			// Reward data counts as present only when the item at index 0 is non-null.
			if (lSector.GetSectorRewardItem (0) != null && lSector.GetSectorRewardItem (0) != null)
			{
				SectorRewardPopup lPopup = UIManager.Instance.Push<SectorRewardPopup> ();

				lPopup.InitialSetup (lSector, ContinueFlow);
			} else
			{
				UnityEngine.Debug.LogError ("[ShowSectorRewardPopup] Attempted to call SectorRewardPopup but no sector reward data is present.");
				flow.Invoke (Exit);
			}
		}
		#endregion

		#region Private Methods
		#endregion
	}
}
