/*
 * Marks a branch subtree: its rows take this object's instance ID and primary flag, and the object
 * never registers itself.
 */
using UnityEngine;
using AdvancedInspector;

public class BranchPath : BaseRow
{
	[SerializeField]
	bool m_IsPrimary = false;

	public override int BranchIndex
	{
        get {
            return gameObject.GetInstanceID();
            }
	}

	public bool IsPrimary
	{
		get
		{
			return m_IsPrimary;
		}
	}

	public override void RegisterRow()
	{
	}
}
