/*
 * Registers a row's world position, branch and description with GeneratedTrackManager outside the
 * editor. Start calls RegisterRow, which runs SetBranch first so that the branch fields come from
 * the nearest BranchPath above it. A subclass with an empty RegisterRow never registers.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true, false)]
public class BaseRow : MonoBehaviour
{
	protected int m_BranchIndex;
	protected bool m_Primary;
	string m_BranchDescription = "Main";

	[SerializeField, HideInInspector]
	protected string m_Description;

	public virtual int BranchIndex
	{
		get
		{
			return m_BranchIndex;
		}
	}

	public virtual void Start()
	{
		if (!FFLevelEditorHelpers.LevelHelpers.IsEditor)
		{
			RegisterRow();
		}
	}

	public virtual void RegisterRow()
	{
		if (!FFLevelEditorHelpers.LevelHelpers.IsEditor)
		{
			SetBranch();
			GeneratedTrackManager.Instance.RegisterRow(transform.position, m_BranchIndex, m_BranchDescription, gameObject.GetInstanceID(), m_Primary, gameObject);
		}
	}

	void SetBranch()
	{
		BranchPath lBranch = GetComponentInParent<BranchPath>();

		// Resets to branch 0 and non-primary before the lookup. The description is not reset, so
		// with no BranchPath it keeps "Main" or its previous value.
		m_BranchIndex = 0;
		m_Primary = false;

		if (lBranch != null)
		{
			m_BranchIndex = lBranch.BranchIndex;
			m_Primary = lBranch.IsPrimary;
			m_BranchDescription = lBranch.gameObject.name;
		}
	}
}
