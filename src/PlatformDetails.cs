/*
 * Describes one kind of track platform: which prefabs may spawn, collapse settings, arc type,
 * platform property, sound, and editor ranges for random rotation, tilt and allowed scales.
 * CreatePools builds one asset pool for each non-null prefab across all prefab lists. The other
 * members read from the theme and track managers or return stored settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector; using RangeInt = AdvancedInspector.RangeInt;
using UnityEngine.Serialization;

[Serializable]
[Expandable]
[AdvancedInspector(true)]
public class PlatformDetails: DetailDescriptorBase
{

	[Inspect(-85)]
	public PrefabList[] m_PlatformPrefabList;

	[Group("Collapser", -84)]
	public bool m_Collapser;

	[Group("Collapser")]
	public int m_PieceHeight;

	[Group("Collapser")]
	public int m_BaseHeight;

	public eArcType m_ArcType;

	public ePlatformProperty m_PlatformProperty;

	public bool m_Bounce;

	public string m_SoundClip;

	[Group("Editor")]
	[SerializeField]
	[Restrict("GetNamedScales", RestrictDisplay.Toolbox)]
	string[] m_AllowedScales;

	[Group("Editor", 1, 1, .9f)]
	[RangeValue(-180, 180)]
	public RangeInt m_Rotation = new RangeInt(0, 0);

	[Group("Editor")]
	[RangeValue(-90, 90)]
	public RangeInt m_Tilt = new RangeInt(0, 0);

	[Group("Editor")]
	public Vector3 m_Size = Vector3.one;

	List<AssetPool> m_PlatformPools = new List<AssetPool>();
	List<AssetPool> m_SubPlatformPools = new List<AssetPool>();

	[Serializable]
	[Expandable]
	public class PrefabList
	{

		[Inspect]
		public GameObject[] PlatformPrefabs;

		/// <summary>
		/// Picks uniformly among this list's prefabs and returns null when the array is null or
		/// empty.
		/// </summary>
		public GameObject FetchRandom()
		{
			if (PlatformPrefabs != null && PlatformPrefabs.Length > 0)
				return PlatformPrefabs[UnityEngine.Random.Range(0, PlatformPrefabs.Length)];
			return null;
		}

		public GameObject FetchIndex(int lIndex)
		{
			if (PlatformPrefabs != null && lIndex < PlatformPrefabs.Length)
				return PlatformPrefabs[lIndex];
			return null;
		}

		public int Length{
			get{
				if (PlatformPrefabs != null)
					return PlatformPrefabs.Length;
				return 0;
			}
		}
	}
		
	public string[] AllowedScaleNames{
		get{
			return m_AllowedScales;
		}
		private set{
		}
	}

	public override string ToString()
	{
		// With a property set, the label is the object name followed by the property in
		// parentheses; otherwise it is the name alone.
		if (m_PlatformProperty != ePlatformProperty.None)
		{
			return string.Format("{0} ( {1} )", m_ObjectName, m_PlatformProperty.ToString());
		}

		return m_ObjectName;
	}

	public List<AssetPool> PlatformPools{
		get{
			return m_PlatformPools;
		}
	}

	public List<AssetPool> SubPlatformPools{
		get{
			return m_SubPlatformPools;
		}
	}

	public PrecalculateArc GetPrecalculateArc{
		get{
			// The arc type's integer value indexes the track manager's precalculated arc array, so
			// the enum order must line up with that array.
			return SingletonMonoBehaviour<GeneratedTrackManager>.Instance.m_PrecalculateArcs[(int)m_ArcType];
		}
	}

	IList RestrictPlatformName()
	{
		return SingletonMonoBehaviour<ThemeManager>.Instance.PlatformNames;
	}

	public Quaternion PlatformRotation{
		get{
			// Yaw about the vertical axis and tilt about the right axis are each drawn from their
			// own range. With the default zero ranges the result is the identity. Multiplying tilt
			// by yaw applies the yaw first.
			Quaternion lRot = Quaternion.AngleAxis(UnityEngine.Random.Range(m_Rotation.min, m_Rotation.max), Vector3.up);
			Quaternion lTilt = Quaternion.AngleAxis(UnityEngine.Random.Range(m_Tilt.min, m_Tilt.max), Vector3.right);
			return lTilt * lRot;
		}
	}

	public override void CreatePools(Transform lStoreTransform)
	{
		AssetPool m_Temp = null;
		for (int i = 0; i < m_PlatformPrefabList.Length; i++)
		{
			for (int j = 0; j < m_PlatformPrefabList[i].Length; j++)
			{
				GameObject lGO = m_PlatformPrefabList[i].FetchIndex(j);

				if(lGO != null)
				{
					// Each pool holds the descriptor's object count of one prefab, is named after
					// that prefab, and is brought to its instance count immediately.
					m_Temp = new AssetPool(lGO, m_ObjectCount, lStoreTransform, false);
					m_Temp.poolName = lGO.name;
					m_Temp.UpdateInstanceCountImmediately();
					m_PlatformPools.Add(m_Temp);
				}
				else
				{
					Debug.LogError("CreatePools Null prefab = " + m_ObjectName);
				}
			}
		}
	}

	string[] GetNamedScales()
	{
		if (SingletonMonoBehaviour<ThemeManager>.Instance != null)
		{
			return SingletonMonoBehaviour<ThemeManager>.Instance.ScaleNames;
		}

		// Without a theme manager the inspector gets a single null entry instead of the scale
		// names.
		return new string[1];
	}

}
