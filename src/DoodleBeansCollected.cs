/*
 * Upgrade criterion that is met once the player's collected doodle beans reach the configured
 * amount; an equal count passes.
 */
using UnityEngine;
using ZenveVio;

public class DoodleBeansCollected : UpgradeCriteria
{
	public override string GetName { get { return "DoodleBeansCollected"; } }

	[SerializeField]
	private int m_DoodleBeansRequired;

	public int DoodleBeansRequired { get { return m_DoodleBeansRequired; } }

	public override bool CriteriaCompleted()
	{
		if(GameController.Instance.PlayersDoodleBeansCollected >= m_DoodleBeansRequired)
		{
			return true;
		}
		return false;
	}
}
