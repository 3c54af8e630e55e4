/*
 * Met only when every child criterion is; checking stops at the first failure, and an empty array
 * passes.
 */
using UnityEngine;

public class UpgradeCriteriaAnd : UpgradeCriteriaList
{
	public override string GetName { get { return "UpgradeCriteriaAnd"; } }

	public override bool CriteriaCompleted()
	{
		foreach(UpgradeCriteria _Criteria in m_UpgradeCriteria)
		{
			if(!_Criteria.CriteriaCompleted())
			{
				return false;
			}
		}

		return true;
	}
}
