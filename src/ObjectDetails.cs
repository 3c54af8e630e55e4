/*
 * Theme entry for a placeable object: its prefab, a pool built from that prefab, and editor ranges
 * for random rotation and scale plus a thumbnail angle.
 */
using UnityEngine;

using AdvancedInspector ;
using MiniJSON ;
using System ;

[System.Serializable]
[Expandable]
public class ObjectDetails : DetailDescriptorBase
{
	[Group("Editor")]
	public int 						m_RotationStep ;

	AssetPool						m_AssetPool ;
	public GameObject 				m_ObjectPrefab ;

	[Group("Editor",1,0.9f,0.9f)]
	[RangeValue(-180,180)]
	public AdvancedInspector.RangeInt m_Rotation = new AdvancedInspector.RangeInt(0,0);
	[Group("Editor")]
	public AdvancedInspector.RangeFloat m_Scale = new AdvancedInspector.RangeFloat(1.0f,1.0f);
	[Group("Editor")]
	public Vector3					m_ThumbnailRotation = Vector3.zero;

	public AssetPool				GetPool				{ get { return m_AssetPool ;}} 

	/// <summary>
	/// A pool is built only when a prefab is set and m_ObjectCount is positive; otherwise GetPool
	/// keeps its previous value, null if none was ever built.
	/// </summary>
	public override void CreatePools( Transform lStoreTransform ) {
		if( m_ObjectPrefab != null && m_ObjectCount > 0 )
		{
			m_AssetPool = new AssetPool( m_ObjectPrefab, m_ObjectCount , lStoreTransform, false ) ;
			m_AssetPool.poolName = m_ObjectPrefab.name ;
			m_AssetPool.UpdateInstanceCountImmediately() ;
		}
	}

	public Vector3 ObjectRotation 
	{
		get {
			if( m_RotationStep == 0 ) 
				return Vector3.up * UnityEngine.Random.Range( m_Rotation.min, m_Rotation.max ) ; 
			// A step of 0 skips snapping. Otherwise divide-then-multiply snaps toward zero to a
			// multiple of the step, so 100 with step 45 gives 90.
			return Vector3.up * (UnityEngine.Random.Range( m_Rotation.min, m_Rotation.max ) / m_RotationStep) * m_RotationStep ; 
		}
	}
}
