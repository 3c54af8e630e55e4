/*
 * Specialises the object reference for platforms: details come from ThemeManager's platform
 * tables, and the transform takes a named scale. The object is also tagged "PlatformReference".
 * The spawned prefab is chosen at random from the platform's list. For a collapser, middle pieces
 * and an optional base piece are stacked below it toward the level's base. Unlike the base class,
 * it does not invoke the loaded callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using AdvancedInspector;

[ExecuteInEditMode, SelectionBase]
public class PlatformReference : ObjectReference
{
	[HideInInspector, SerializeField]
	protected string m_ScaleSetting;

	private GameObject[] m_MiddlePieces;
	private GameObject m_BasePiece;

	[SerializeField]
	private float m_CollapserGroundOffset;

    [SerializeField, Inspect, RangeValue(-10, 10), DescriptorAttribute("X Range", "")]
    private RangeFloat m_XRange = new RangeFloat(0, 0);

    public AdvancedInspector.RangeFloat XRange
	{
		get
		{
			return m_XRange;
		}
	}

	protected override DetailDescriptorBase GetObjectDetails(bool lForceNameCheck = false)
	{
		PlatformDetails lPlatformDetails = null;

		if (ThemeManager.Instance != null)
		{
			if (!lForceNameCheck && !string.IsNullOrEmpty(m_ReferenceIdentifier))
			{
				lPlatformDetails = ThemeManager.Instance.GetPlatformById(m_ReferenceIdentifier);
			}

			if (lPlatformDetails == null)
			{
				lPlatformDetails = ThemeManager.Instance.GetPlatformByName(m_ReferencedTypeName);

				if (lPlatformDetails != null)
				{
					m_ReferenceIdentifier = lPlatformDetails.Identifier.ToString();
				}
			}
		}

		return lPlatformDetails;
	}

	protected override void CreateReferencedObject()
	{
		if (!string.IsNullOrEmpty(m_ReferencedTypeName))
		{
			if (ThemeManager.Instance != null)
			{
				UpdateScale();

				gameObject.tag = "PlatformReference";

                PlatformDetails lDetails = (PlatformDetails)GetObjectDetails();
                if (lDetails != null)
				{
					if (m_ReferencedAssetToken == null && m_ObjectInstance == null)
					{
						InstantiatePlatform(lDetails);
					}
				}
				else
				{
					Debug.LogError($"Cannot find PlatformReference - {m_ReferencedTypeName} ");
				}
			}
		}
	}

	void InstantiatePlatform(PlatformDetails lDetails)
	{
		if (lDetails != null)
		{
			int lIndex = 0;

			// Collapsers always use list entry 0 as the top piece. Other platforms pick any entry
			// at random.
			if (!lDetails.m_Collapser)
			{
				lIndex = UnityEngine.Random.Range(0, lDetails.m_PlatformPrefabList.Length);
			}

			GameObject lPrefab = lDetails.m_PlatformPrefabList[lIndex].FetchRandom();

			m_ObjectInstance = CreatePrefabInstance(lPrefab);
			Generic.ObjectAttach(m_ObjectInstance.transform, transform);

			UpdateCentreSection();
		}
	}

	void UpdateCentreSection()
	{
        PlatformDetails lDetails = (PlatformDetails)GetObjectDetails();
        if ((lDetails != null) && (lDetails.m_Collapser))
		{
			LevelDataBase lLevelGenerator = FFLevelEditorHelpers.LevelHelpers.GetLevelDataBase();

			if (lLevelGenerator != null)
			{
				// Height above the level data object plus the ground offset; e.g. 7.5 above with
				// an offset of 0.5 gives 8.
				float lDist = transform.position.y - lLevelGenerator.transform.position.y;
				lDist += m_CollapserGroundOffset;

				// The base piece, taken from the last list entry, exists only while the height
				// reaches m_BaseHeight. It is added or destroyed to match.
				if (lDist >= lDetails.m_BaseHeight && m_BasePiece == null)
				{
					GameObject lPrefab = lDetails.m_PlatformPrefabList[lDetails.m_PlatformPrefabList.Length - 1].FetchRandom();
					m_BasePiece = CreatePrefabInstance(lPrefab);
					Generic.ObjectAttach(m_BasePiece.transform, transform);
				}
				else if (lDist < lDetails.m_BaseHeight && m_BasePiece != null)
				{
					DestroyImmediate(m_BasePiece);
					m_BasePiece = null;
				}

				// Middle pieces use list entries 1 through Length-2, so their count is capped at
				// Length-2. For example, height 8, piece height 3 and five prefabs give min(2, 3)
				// = 2.
				int lRequiredNum = Mathf.Min((int)lDist / lDetails.m_PieceHeight, lDetails.m_PlatformPrefabList.Length - 2);

				List<GameObject> lCurrent = new List<GameObject>();

				if (m_MiddlePieces != null)
				{
					lCurrent.AddRange(m_MiddlePieces);
				}

				// Missing pieces are appended from the entry for their slot. Surplus pieces are
				// destroyed from the end, so the remaining ones keep their prefab. A negative
				// count removes all of them.
				if (lCurrent.Count < lRequiredNum)
				{
					for (int i = lCurrent.Count; i < lRequiredNum; ++i)
					{
						GameObject lPrefab = lDetails.m_PlatformPrefabList[i + 1].FetchRandom();

						GameObject lInstance = CreatePrefabInstance(lPrefab);
						lCurrent.Add(lInstance);

						Generic.ObjectAttach(lInstance.transform, transform);
					}
				}
				else if (lCurrent.Count > lRequiredNum)
				{
					for (int i = lCurrent.Count - 1; i >= Mathf.Max(lRequiredNum, 0); --i)
					{
						GameObject lInstance = lCurrent[i];
						lCurrent.RemoveAt(i);

						DestroyImmediate(lInstance);
					}
				}

				m_MiddlePieces = lCurrent.ToArray();

				for (int i = 0; i < m_MiddlePieces.Length; ++i)
				{
					Vector3 lLocalPos = m_MiddlePieces[i].transform.localPosition;

					// Slot i sits at local y = -pieceHeight*(i+1), one piece height below the
					// previous slot.
					lLocalPos[1] = -lDetails.m_PieceHeight * (i + 1);

					m_MiddlePieces[i].transform.localPosition = lLocalPos;
				}

				if (m_BasePiece != null)
				{
					Vector3 lLocalPos = m_BasePiece.transform.localPosition;

					// The base sits at -height but no lower than the slot after the last possible
					// middle piece. For example, height 20, piece height 3 and five prefabs give
					// max(-20, -12) = -12.
					lLocalPos[1] = Mathf.Max(-lDist, -lDetails.m_PieceHeight * (lDetails.m_PlatformPrefabList.Length - 1));

					m_BasePiece.transform.localPosition = lLocalPos;
				}
			}
		}
	}

	protected virtual void UpdateScale()
	{
		// Without a scale setting, the transform's scale is left untouched.
		if (!string.IsNullOrEmpty(m_ScaleSetting))
		{
			Vector3 lScale = ThemeManager.Instance.GetScaleByName(m_ScaleSetting);
            transform.localScale = lScale;
		}
	}
}
