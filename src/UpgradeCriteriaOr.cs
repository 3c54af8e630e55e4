/*
 * Met when any child criterion is; checking stops at the first success, and an empty array fails.
 */
using UnityEngine;

public class UpgradeCriteriaOr : UpgradeCriteriaList
{
	public override string GetName { get { return "UpgradeCriteriaOr"; } }

	public override bool CriteriaCompleted()
	{
		foreach(UpgradeCriteria _Criteria in m_UpgradeCriteria)
		{
			if(_Criteria.CriteriaCompleted())
			{
				return true;
			}
		}

		return false;
	}
}
