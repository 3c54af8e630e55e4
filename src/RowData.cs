/***********************************************
 * RowData
 * 
 * Each row holds one of these objects, which contains
 * all the imformation to place the sheet objects and
 * creator objects.
***********************************************/
using System;
using UnityEngine;
using AdvancedInspector;

/// <summary>
/// Row data.
/// 
/// This class is used by RowHandler to hold all the information for each row and its
/// decorations.
/// </summary>
[Serializable]
[Expandable]
public class RowData
{
	/// <summary>
	/// The height of the data.
	/// </summary>
	public float m_Height;

	/// <summary>
	/// The row distance.
	/// </summary>
	public float m_Distance;

	/// <summary>
	/// The index of the _branch this row is in.
	/// </summary>
	public int m_BranchIndex;

	/// <summary>
	/// The description of the _branch this row is in.
	/// </summary>
	public string m_BranchDescription;

	/// <summary>
	/// The row's instance ID.  This is zero if it has no behaviours
	/// </summary>
	public int m_InstanceID;

	/// <summary>
	/// Is primary.
	/// </summary>
	public bool m_Primary;

	/// <summary>
	/// The instance GameObject this row is represented by.
	/// </summary>
	public GameObject m_Instance;

	#region Constructor

	public RowData(float lDistance, float lHeight, int lBranchIndex, string lBranchDescription, int lInstanceID, bool lPrimary, GameObject lInstance)
	{
		m_Height = lHeight;
		m_Distance = lDistance;
		m_BranchIndex = lBranchIndex;
		m_BranchDescription = lBranchDescription;
		m_InstanceID = lInstanceID;
		m_Primary = lPrimary;
		m_Instance = lInstance;
	}

	#endregion

	/// <summary>
	/// Gets the index of the row.
	/// </summary>
	/// <value>The index of the row.</value>
	public int RowIndex
	{
		get
		{
			// Rows are 18 units apart; a distance of 40 gives row 2, as the cast truncates toward
			// zero.
			return (int)(m_Distance / 18f);
		}
	}
}
