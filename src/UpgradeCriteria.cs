/*
 * Base asset for upgrade conditions; ToString uses GetName, or a placeholder when it is null.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class UpgradeCriteria : ScriptableObject
{
	public abstract string GetName { get; }

    public abstract bool CriteriaCompleted();

	public override string ToString ()
	{
		return GetName ?? "(Missing Name)";
	}
}
