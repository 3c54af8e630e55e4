/*
 * A BaseRow whose RegisterRow is empty, so it never registers.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true, false)]
public class BranchRootRow : BaseRow
{
	[SerializeField, HideInInspector]
	int m_BranchCount;

	public override void RegisterRow()
	{
	}
}
