/***********************************************/
// CollectableDetails
//
// Details about the collectable type objects for the theme
/***********************************************/
using System;
using UnityEngine;
using AdvancedInspector;

/// <summary>
/// Collectable details.
/// Details about the collectable type objects for the theme
/// </summary>
[Serializable]
[Expandable]
public class CollectableDetails : ObjectDetails
{
	#region Field Members

	/// <summary>
	/// Row height offset shown in the Editor group; defaults to 2.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	private float m_RowOffset = 2f;

	#endregion

	#region Overriden Methods

	/// <summary>
	/// Inits the objects.
	/// </summary>
	/// <param name="lStoreTransform">L store transform.</param>
	public override void CreatePools(Transform lStoreTransform)
	{
		base.CreatePools(lStoreTransform);

		// A collected-state pool is built only when a collected prefab exists and the object count
		// is positive; otherwise GetCollectedPool stays null.
		if (m_CollectedPrefab != null && m_ObjectCount > 0)
		{
			// The collected pool is sized to the same m_ObjectCount as the base pools.
			m_CollectedAssetPool = new AssetPool(m_CollectedPrefab, m_ObjectCount, lStoreTransform, false);
			m_CollectedAssetPool.poolName = m_CollectedPrefab.name;
			// Fills the pool now rather than over later frames, so collected objects are ready as
			// soon as the level starts.
			m_CollectedAssetPool.UpdateInstanceCountImmediately();
		}
	}

	#endregion

	#region Persistency Functions

	/// <summary>
	/// Is persistent
	/// </summary>
	[AdvancedInspector.Group("Persistent", 1)]
	public bool m_Persistent = false;

	/// <summary>
	/// The bit offset used for persistent.
	/// </summary>
	[AdvancedInspector.Group("Persistent")]
	[AdvancedInspector.Inspect("IsPersistent", true)]
	public int m_BitOffset = 0;

	/// <summary>
	/// The collected pool for this object type.
	/// </summary>
	[AdvancedInspector.Group("Persistent")]
	[AdvancedInspector.Inspect("IsPersistent", true)]
	public GameObject m_CollectedPrefab;

	private AssetPool m_CollectedAssetPool = null;

	/// <summary>
	/// Gets the got pool.
	/// </summary>
	/// <value>The got pool.</value>
	public AssetPool GetCollectedPool
	{
		get
		{
			return m_CollectedAssetPool;
		}
	}

	/// <summary>
	/// Returns the Persistent flag for the inspector.
	/// </summary>
	/// <returns><c>true</c>, if persistent was ised, <c>false</c> otherwise.</returns>
	public bool IsPersistent()
	{
		return m_Persistent;
	}

	#endregion

	#region Editor

	[AdvancedInspector.Group("Event", 2)]
	public bool m_Day = false;

	[AdvancedInspector.Group("Event")]
	public bool m_Night = false;


	[AdvancedInspector.Group("Complete", 3)]
	public int m_StarTeir = 0;

	[AdvancedInspector.Group("Complete")]
	public bool m_Boss = false;

	#endregion

	#region Properties

	/// <summary>
	/// Gets or sets the row height offset.
	/// </summary>
	/// <value>The row height offset.</value>
	[AdvancedInspector.Group("Editor", 1, 0.9f, 0.9f)]
	[Inspect]
	public float RowHeightOffset
	{
		get
		{
			return m_RowOffset;
		}
		
		set
		{
			m_RowOffset = value;
		}
	}

	#endregion
}
