/*
 * Describes what upgrading a ship room costs: a doodle bean price plus lists of criteria that must
 * all be met. Purchase checks the criteria first and the player's current beans second. It reports
 * the outcome through the given callbacks, passing a localised reason on failure.
 */
using System;
using UnityEngine;
using ZenveVio;
using AdvancedInspector;
using ZenveVio.Validation;

namespace ShipRooms
{
	[Serializable]
	public class ShipRoomCost
	{
		private enum eCriteriaList
		{
			UpgradeCriteriaAnd,
			UpgradeCriteriaOr
		}

		[GteInt(0)]
		[SerializeField]
		private int m_DoodleBeanCost;
		[SerializeField]
		private eCriteriaList m_CriteriaType;
		[Expandable(true)]
		[Constructor("AddUnlockCriteria")]
		[SerializeField]
		private UpgradeCriteriaList[] m_UpgradeCriteriaLists;

		public int DoodleBeanCost { get { return m_DoodleBeanCost; } }

		/// <summary>
		/// A null or empty array passes; otherwise every list must be completed, and checking stops
		/// at the first failure.
		/// </summary>
		public bool CheckUnlockCriteria()
		{
			if(m_UpgradeCriteriaLists == null)
			{
				return true;
			}
			else
			{
				for(int i = 0; i < m_UpgradeCriteriaLists.Length; ++i)
				{
					if(!m_UpgradeCriteriaLists[i].CriteriaCompleted())
					{
						return false;
					}
				}
				return true;
			}
		}

		public bool CanAfford()
		{
			int playersDoodleBeans = User.Instance.PlayersCurrentDoodleBeans;
			// Affordable when the player has at least the cost, e.g. 50 beans against a cost of 50
			// gives diff 0 and passes.
			int diff = playersDoodleBeans - m_DoodleBeanCost;
			if(diff >= 0)
			{
				return true;
			}
			return false;
		}

		public void Purchase(Action lSuccessCallback, Action<string> lFailureCallback)
		{
			if(!CheckUnlockCriteria())
			{
				lFailureCallback(LocalisationManager.Instance.GetLocalisation(LocalisationEnum.UpgradeFailedCriteria));
				return;
			}
			if(CanAfford())
			{
				// The success callback runs before the player's bean count is refreshed.
				lSuccessCallback();
				User.Instance.UpdatePlayersCurrentDoodleBeans();
			}
			else
			{
				// The cannot-afford text has its {0} replaced by the localised plural currency
				// name.
				lFailureCallback(LocalisationManager.Instance.GetLocalisation(LocalisationEnum.UpgradeCannotAfford).Replace("{0}", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.CurrencyBPlural)));
			}
		}
	}
}
