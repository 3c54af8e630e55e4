/*
 * PlatformCompanion rebuilds a child named "Companions" when a PlatformReference shares its
 * GameObject, then has each PlatformCompanionDetails entry spawn its object under that root. Each
 * entry creates its object from the stored type name through the level helpers and attaches it to
 * the root. It then applies its stored local position and Euler rotation offsets. The serialized
 * fields are hidden and surface only through get-only inspected properties.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[AdvancedInspector.ExpandableAttribute( true )]
[AdvancedInspector.AdvancedInspector( true, false )]
public class PlatformCompanionDetails
{
    [SerializeField]
    [HideInInspector]
    private string m_ReferencedTypeName;

    [SerializeField]
    [HideInInspector]
    private Vector3 m_PositionOffset;

    [SerializeField]
    [HideInInspector]
    private Vector3 m_RotationOffset;

    /// <summary>
    /// Holds the most recently spawned object; a later CreateObject call overwrites it and leaves
    /// the earlier object in place.
    /// </summary>
    private GameObject mDebugObject;

    [AdvancedInspector.InspectAttribute]
    [AdvancedInspector.RestrictAttribute( "RestrictName", AdvancedInspector.RestrictDisplay.List )]
    public string ReferencedTypeName
    {
        get { return m_ReferencedTypeName; }
    }

    [AdvancedInspector.InspectAttribute]
    public Vector3 PositionOffset
    {
        get { return m_PositionOffset; }
    }

    [AdvancedInspector.InspectAttribute]
    public Vector3 RotationOffset
    {
        get { return m_RotationOffset; }
    }

    /// <summary>
    /// Offsets are set after ObjectAttach, so they are local to whatever parent the object ends up
    /// under.
    /// </summary>
    public void CreateObject(Transform lParent)
    {
        mDebugObject = FFLevelEditorHelpers.LevelHelpers.CreateObjectReference
            (m_ReferencedTypeName, m_ReferencedTypeName, null);
        mDebugObject.transform.ObjectAttach(lParent);
        mDebugObject.transform.localPosition = m_PositionOffset;
        mDebugObject.transform.localRotation = Quaternion.Euler(m_RotationOffset);
    }
}

[ExecuteInEditMode]
[System.Serializable]
[AdvancedInspector.ExpandableAttribute(true)]
[AdvancedInspector.AdvancedInspector(true, false)]
public class PlatformCompanion : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    private PlatformCompanionDetails[] m_ObjectsList;

    /// <summary>
    /// Root that all companions are parented to; CreateObjects creates a new one on every call.
    /// </summary>
    private GameObject aRootObject;

    [AdvancedInspector.InspectAttribute]
    public PlatformCompanionDetails[] ObjectsList
    {
        get { return m_ObjectsList; }
    }

    /// <summary>
    /// Companions are only spawned when a PlatformReference sits on the same object; with edit mode
    /// execution this also runs in the editor, replacing any existing Companions root every time
    /// Start runs.
    /// </summary>
    private void Start()
    {
        PlatformReference lReference = GetComponent<PlatformReference>();

        if (lReference != null)
        {
            CreateObjects();
        }
    }

    private void CreateObjects()
    {
        // Clears a previous Companions child so repeated runs do not stack copies. In play mode,
        // Destroy is deferred to the end of the frame. In edit mode it is not allowed, so
        // DestroyImmediate is used there.
        Transform lExisting = transform.Find("Companions");
        if (lExisting != null)
        {
            if (Application.isPlaying)
            {
                Destroy(lExisting.gameObject);
            }
            else
            {
                DestroyImmediate(lExisting.gameObject);
            }
        }

        aRootObject = new GameObject();
        aRootObject.transform.ObjectAttach(transform);
        aRootObject.name = "Companions";
        // Expects m_ObjectsList and its entries to be set; an empty array leaves an empty
        // Companions root.
        for (int i = 0; i < m_ObjectsList.Length; ++i)
        {
            m_ObjectsList[i].CreateObject(aRootObject.transform);
        }
    }
}
