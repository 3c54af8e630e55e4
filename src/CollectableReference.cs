/*
 * Places a collectable from the theme's catalogue at this reference and decides, when the object
 * is created, whether it appears live, appears already collected, or is not created. Start works
 * out a base type name and an index from the names, and then the base start logic runs.
 * CreateReferencedObject gets the details through GetObjectDetails. For persistent stars and
 * doodle beans it checks the index against the current level's collected bit masks. AddCollectable
 * then picks a prefab from the day/night flags.
 */
using UnityEngine;
using FFLevelEditorHelpers;

[ExecuteInEditMode()]
[SelectionBase()]
public class CollectableReference : ObjectReference
{
	bool m_Active = false;
	public bool CollectableActive
	{
		get
		{
			return(m_Active);
		}
	}

	int m_Index = -1;
	public int Index
	{
		get { return(m_Index); }
	}

	/// <summary>
	/// Start cuts the name at the first underscore, so "Star_Big" becomes "Star".
	/// </summary>
	string m_InternalReferencedTypeName = string.Empty;
	public override void Start()
	{
		m_InternalReferencedTypeName = m_ReferencedTypeName;
		if(string.IsNullOrEmpty(m_InternalReferencedTypeName) == false &&
			m_InternalReferencedTypeName.Contains("_"))
		{
			// need to strip off the unnecessary variable component of the name
			m_InternalReferencedTypeName = m_InternalReferencedTypeName.Split('_')[0];
		}

		if (string.IsNullOrEmpty(m_InternalReferencedTypeName) == false)
		{
			// this retrieves the index that we've defined
			if (gameObject.name.Contains(m_InternalReferencedTypeName))
			{
				// A name such as "Star-3" gives details[1] = "3" and index 3. A piece that is not
				// a number leaves the index at 0, because TryParse writes 0 on failure. A name
				// with no '-' keeps the index at -1.
				string[] details = gameObject.name.Split('-');
				if (details.Length > 1)
				{
					int.TryParse(details[1], out m_Index);
				}
			}
		}

		// Called after the name and index are worked out, so the base start logic sees both.
		base.Start();
	}

	protected override void CreateReferencedObject()
	{
		if(LevelHelpers.IsBuilding == true)
		{
			return;
		}
		
		if (string.IsNullOrEmpty(m_ReferencedTypeName) == false && ThemeManager.Instance != null)
		{
			CollectableDetails info = (CollectableDetails)GetObjectDetails(false);
			if (info != null)
			{
				// Nothing is created while an asset token or an existing instance is present.
				if (m_ReferencedAssetToken == null)
				{
					if (m_ObjectInstance == null)
					{
						if (info.m_Persistent == false)
						{
							AddCollectable(info);
						}
						else if (gameObject.name.Contains(m_InternalReferencedTypeName))
						{
							// Persistent collectables whose object name contains the type name are
							// filtered by kind. Stars add info.m_BitOffset to the index and appear
							// only if that bit of RawStarsCollected is clear: index 3 with offset
							// 2 tests 1 << 5 = 32. Doodle beans test the index unchanged against
							// RawDoodleBeansCollected. Blue coins always go through, and any other
							// prefix creates nothing.
							if (GeneratedTrackManager.Instance == null)
							{
								Debug.LogError("Generated Track Manager has no instance");
							}
							else if (GameController.Instance.IsLevelTest == false && GeneratedTrackManager.Instance.CurrentLevelField == null)
							{
								Debug.LogError("GeneratedTrackManager has no current level scene");
							}
							else if (m_ReferencedTypeName.StartsWith("Star"))
							{
								// offset the index by the user specified look up
								m_Index += info.m_BitOffset;

								// if the bit is set then this thing has already been collected, don't create it
								if (GeneratedTrackManager.Instance.CurrentLevelField != null && (GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.RawStarsCollected & 1L << m_Index) == 0)
								{
									AddCollectable(info);
								}
							}
							else if (m_ReferencedTypeName.StartsWith("BlueCoin"))
							{
								AddCollectable(info);
							}
							else if (m_ReferencedTypeName.StartsWith("DoodleBean"))
							{
								if (GeneratedTrackManager.Instance.CurrentLevelField != null && (GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.RawDoodleBeansCollected & 1L << m_Index) == 0)
								{
									AddCollectable(info);
								}
							}
						}
						else
						{
							// Persistent collectables whose object name lacks the type name skip
							// the collected-bit checks.
							AddCollectable(info);
						}
					}
				}
			}
			else
			{
				Debug.LogError(string.Format("Cannot find CollectableReference - {0} ", m_ReferencedTypeName));
			}
		}
	}

	protected override DetailDescriptorBase GetObjectDetails (bool lForceNameCheck = false)
	{
		// The stored identifier is tried first unless lForceNameCheck is set. If that lookup
		// fails, the type name is used, and a match overwrites m_ReferenceIdentifier so later
		// calls can look up by id.
		CollectableDetails lDetails = null;
		if (ThemeManager.Instance != null)
		{
			if (lForceNameCheck == false && string.IsNullOrEmpty(m_ReferenceIdentifier) == false)
			{
				lDetails = ThemeManager.Instance.GetCollectableById(m_ReferenceIdentifier);
			}
			
			if (lDetails == null)
			{
				lDetails = ThemeManager.Instance.GetCollectableByName(m_ReferencedTypeName);
				if (lDetails != null)
				{
					m_ReferenceIdentifier = lDetails.Identifier.ToString();
				}
			}
		}

		return(lDetails);
	}

	public void ResetObject()
	{
		if (ObjectInstance != null)
		{
			ObjectInstance.SetActive(true);
		}
	}

	void AddCollectable(CollectableDetails lDetails)
	{
		// Cleared first, so a call that places nothing, or places only the collected prefab,
		// leaves the collectable inactive. Nothing is placed when there is no current level field
		// or the details are marked boss.
		m_Active = false;
		if (GeneratedTrackManager.Instance != null && GeneratedTrackManager.Instance.CurrentLevelField != null && lDetails.m_Boss == false)
		{
			// check whether the day/night settings match the current level settings
			if ((GeneratedTrackManager.Instance.Day == true && lDetails.m_Day == true) || (GeneratedTrackManager.Instance.Day == false && lDetails.m_Night == true))
			{
				m_Active = true;
				InstantiateObject(lDetails.m_ObjectPrefab);
			}
			else if (lDetails.m_CollectedPrefab != null)
			{
				InstantiateObject(lDetails.m_CollectedPrefab);
			}
		}
	}

	void AddCollected(CollectableDetails lDetails)
	{
		InstantiateObject(lDetails.m_CollectedPrefab);
		// Notifies this object's components, and no receiver is required.
		SendMessage("Collected", SendMessageOptions.DontRequireReceiver);
	}
}
