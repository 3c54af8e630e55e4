/*
 * Upgrade criterion that is met once the player's collected stars reach m_StarsRequired; an equal
 * count passes.
 */
using UnityEngine;
using ZenveVio;

public class StarsCollected : UpgradeCriteria
{
	public override string GetName { get { return "StarsCollected"; } }

	[SerializeField]
	private int m_StarsRequired;

	public int StarsRequired { get { return m_StarsRequired; } }

	public override bool CriteriaCompleted()
	{
		if(GameController.Instance.PlayersStarsCollected >= m_StarsRequired)
		{
			return true;
		}
		return false;
	}
}
