/***********************************************
 * DetailDescriptorBase
 * 
 * Base detail descriptor for theme objects
 * 
 ***********************************************/
using System;
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
[Expandable]
[Serializable]
public abstract class DetailDescriptorBase
{
	#region Field Members

	#region Object Details


	/// <summary>
	/// The name of this decoration
	/// </summary>
	[Inspect(-100)]
	public string m_ObjectName;

	[Inspect(-90)]
	public string Identifier
	{
		get
		{
			return m_InternalIdentifier;
		}

		// The setter ignores any real value passed in and only assigns a new GUID when given an
		// empty or all-zero one, so existing identifiers are kept.
		private set
		{
			// Ensure we do not stomp on existing values
			if (string.IsNullOrEmpty(value) || (value.Equals(m_EmptyGUID)))
			{
				m_InternalIdentifier = System.Guid.NewGuid().ToString();
			}
		}
	}

	[Inspect(-90)]
	public string IdentifierAllPlatforms
	{
		// Reading this property assigns a new GUID when none is set, so the first read changes
		// serialised data.
		get
		{
			if (string.IsNullOrEmpty(m_InternalIdentifier) || (m_InternalIdentifier.Equals(m_EmptyGUID)))
			{
				m_InternalIdentifier = System.Guid.NewGuid().ToString();
			}
			
			return m_InternalIdentifier;
		}
		
		private set
		{
			// Ensure we do not stomp on existing values
			if (string.IsNullOrEmpty(value) || (value.Equals(m_EmptyGUID)))
			{
				m_InternalIdentifier = System.Guid.NewGuid().ToString();
			}
		}
	}

	/// <summary>
	/// The internal identifier for the detail, only has the get to seralize with the theme.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	protected string m_InternalIdentifier;

	/// <summary>
	/// How many objects of this type to create in the scene
	/// </summary>
	[Inspect(-80)]
	public int m_ObjectCount = 50;

	/// <summary>
	/// How we react to putting in a Y plane or surface intersection for the creator manager
	/// </summary>
	[Group("Editor", 150)]
	public SubDecorationData m_SubDecorationData;

	/// <summary>
	/// Defines the rule on where this object can be interacted with in the editor
	/// </summary>
	[Group("Editor")]
	public SnapRule m_SnapRule;

	/// <summary>
	/// Filled once by the static constructor and compared against so an all-zero GUID counts as
	/// unset.
	/// </summary>
	protected static string m_EmptyGUID;

	#endregion

	/// <summary>
	/// The categorisation tags, used in the editor.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public string[] m_CategoryTags;

	/// <summary>
	/// The type of the placement.
	/// </summary>
	[Group("Editor")]
	public ObjectPlacementType m_PlacementType;

	[Group("Editor")]
	public bool m_Obsolete;

	#endregion

	#region Static Constructor

	static DetailDescriptorBase()
	{
		m_EmptyGUID = System.Guid.Empty.ToString();
	}

	#endregion

	#region ObjectPlacementType Enum

	/// <summary>
	/// Object placement type.
	/// 
	/// This is used for the editor to know where the item can be placed
	/// </summary>
	public enum ObjectPlacementType
	{
		Undefined = 0,
		Water,
		Ground,
		Sky
	}

	#endregion

	#region Methods

	/// <summary>
	/// Creates the pools.
	/// </summary>
	/// <param name="lStoreTransform">L store transform.</param>
	public abstract void CreatePools(Transform lStoreTransform);

	/// <summary>
	/// Ovverride to string
	/// </summary>
	/// <returns>The string.</returns>
	public override string ToString()
	{
		if (!string.IsNullOrEmpty(m_ObjectName))
		{
			return m_ObjectName;
		}
		else
		{
			// Fallback label for inspector lists when no name is set.
			return "<UnKnown>";
		}
	}

	#endregion
}
