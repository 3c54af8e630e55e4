/*
 * Stands in a level for an object described in ThemeManager. It stores a type name and an
 * identifier, looks up the matching details and instantiates the prefab as a child. In the editor,
 * Start first destroys every child except one named "Decorations", then creates the object. An
 * optional callback receives the instance.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System;
using AdvancedInspector;

[ExecuteInEditMode]
[SelectionBase]
public class ObjectReference : MonoBehaviour
{
	public delegate void LoadedCallback(GameObject lGo);
	protected GameObject m_ObjectInstance;
	protected AssetToken m_ReferencedAssetToken;
	[FormerlySerializedAs("m_PlatformTypeName"), SerializeField]
	protected string m_ReferencedTypeName;

	[SerializeField, HideInInspector]
	protected string m_ReferenceIdentifier;

	protected int m_CachedInstanceId;

	[SerializeField]
	int m_StartRowIndex = 0;

	BaseRow[] m_StartPositionRows = null;

	[SerializeField]
	int m_EndRowIndex = 0;

	BaseRow[] m_EndPositionRows = null;

	protected LoadedCallback m_LoadedCallback;

	DetailDescriptorBase m_Details;

	[SerializeField]
	private bool m_IgnoreSnapRules = false;

	protected Vector3 m_CachedPosition = Vector3.zero;
	protected int m_CachedIndex = -1;

	public LoadedCallback RefLoadedCallback
	{
		set
		{
			m_LoadedCallback = value;
		}

		get
		{
			return m_LoadedCallback;
		}
	}

	public DetailDescriptorBase Details
	{
		get
		{
			// Refetches when the cache is empty or when its identifier or object name no longer
			// matches, so changing either field invalidates the cached details.
			if (m_Details == null || !m_Details.Identifier.Equals(ReferenceIdentifier) || !m_Details.m_ObjectName.Equals(m_ReferencedTypeName))
			{
				m_Details = GetObjectDetails();
			}

			return m_Details;
		}
	}

	[Inspect]
	[Restrict("RestrictName", RestrictDisplay.Toolbox)]
	public virtual string ReferencedTypeName
	{
		get
		{
			return m_ReferencedTypeName;
		}
	}

	public virtual string ReferenceIdentifier
	{
		get
		{
			return m_ReferenceIdentifier;
		}
	}

	public virtual string ReferenceIdentifierAllPlatforms
	{
		get
		{
			return m_ReferenceIdentifier;
		}
		set
		{
			// Setting the identifier replaces the type name with the found details' object name.
			// In the editor it also creates the object at once.
			m_ReferenceIdentifier = value;
			DetailDescriptorBase lDetails = GetObjectDetails();
			if (lDetails != null)
			{
				m_ReferencedTypeName = lDetails.m_ObjectName;
			}
			
			if (FFLevelEditorHelpers.LevelHelpers.IsEditor)
			{
				CreateReferencedObject();
			}
		}
	}

	public GameObject ObjectInstance
	{
		get
		{
            // An asset token, when present, takes precedence over the directly instantiated
            // object.
            if (m_ReferencedAssetToken != null)
            {
                return m_ReferencedAssetToken.assetGameObject;
            }
            else
            {
                return m_ObjectInstance;
            }
        }
	}

	public virtual void Start()
	{
		if (FFLevelEditorHelpers.LevelHelpers.IsEditor)
		{
			// Decorations is detached before the children are destroyed and reattached afterwards,
			// so it survives the cleanup.
			Transform lDecorations = transform.Find("Decorations");

			if (lDecorations != null)
			{
				lDecorations.transform.parent = null;
			}

			NGUITools.DestroyChildren(transform);

			if (lDecorations != null)
			{
				lDecorations.transform.parent = transform;
			}
		}

		CreateReferencedObject();
	}

	protected virtual void InstantiateObject(GameObject lPrefab)
	{
		if (lPrefab != null)
		{
			m_ObjectInstance = (GameObject)Instantiate(lPrefab);
			AttachChild(m_ObjectInstance.transform);
		}
	}

	void AttachChild(Transform lChild)
	{
		Generic.ObjectAttach(lChild, transform);
	}

	/// <summary>
	/// Returns null in the editor, and otherwise a new instance that is not yet attached.
	/// </summary>
	protected virtual GameObject CreatePrefabInstance(GameObject lPrefab)
	{
		GameObject lResult = null;

		if (FFLevelEditorHelpers.LevelHelpers.IsEditor)
		{
		}
		else
		{
			lResult = (GameObject)Instantiate(lPrefab);
		}

		return lResult;
	}

	protected virtual DetailDescriptorBase GetObjectDetails(bool lForceNameCheck = false)
	{
		ObjectDetails lObjectDetails = null;

		if (ThemeManager.Instance != null)
		{
			// The identifier is tried first unless lForceNameCheck is set. If it is empty or finds
			// nothing, the lookup falls back to the type name and writes the found identifier back
			// for later calls.
			if (!lForceNameCheck && !string.IsNullOrEmpty(m_ReferenceIdentifier))
			{
				lObjectDetails = ThemeManager.Instance.GetObjectById(m_ReferenceIdentifier);
			}

			if (lObjectDetails == null)
			{
				lObjectDetails = ThemeManager.Instance.GetObjectByName(m_ReferencedTypeName);

				if (lObjectDetails != null)
				{
					m_ReferenceIdentifier = lObjectDetails.Identifier.ToString();
				}
			}
		}

		return lObjectDetails;
	}

	protected virtual void CreateReferencedObject()
	{
		if (!string.IsNullOrEmpty(m_ReferencedTypeName))
		{
			if (ThemeManager.Instance != null)
			{
				ObjectDetails lDetails = (ObjectDetails)GetObjectDetails();
				if (lDetails != null)
				{
					// An existing asset token or instance blocks another instantiation, so
					// repeated calls create at most one object.
					if (m_ReferencedAssetToken == null && m_ObjectInstance == null)
					{
                        InstantiateObject(lDetails.m_ObjectPrefab);
                    }
                }
                else
                {
                    Debug.LogError($"Cannot find ObjectReference - {m_ReferencedTypeName} ");
				}
			}
		}

		// The callback runs whenever an instance exists, including one made by an earlier call.
		if ((m_LoadedCallback != null) && (m_ObjectInstance != null))
		{
			m_LoadedCallback(m_ObjectInstance);
		}
	}
}
