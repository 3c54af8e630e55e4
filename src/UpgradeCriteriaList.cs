/*
 * Base for criteria that combine the child criteria held in m_UpgradeCriteria; each subclass
 * decides how the results combine.
 */
using UnityEngine;
using ZenveVio.Validation;
using AdvancedInspector;

public abstract class UpgradeCriteriaList : UpgradeCriteria
{
	private enum eCriteriaType
	{
		DoodleBeansCollected,
		RoomUpgraded,
		StarsCollected,
		UpgradeCriteriaAnd,
		UpgradeCriteriaOr
	}

	[SerializeField]
	private eCriteriaType m_CriteriaType;

	/// <summary>
	/// Inspector validation requires a non-null array with at least one entry.
	/// </summary>
	[NotNull]
	[MinSize(1)]
	[Expandable(true)]
	[Constructor("AddCriteria")]
	[SerializeField]
	protected UpgradeCriteria[] m_UpgradeCriteria;

	protected UpgradeCriteriaList()
	{
	}
}
