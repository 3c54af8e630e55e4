using UnityEngine;
using AdvancedInspector;

/// <summary>
/// Resolvable object in terms of a Transform. The way this works is that the object
/// itself contains a hierarchy path built using the GameObject.name field.
/// The resolution code takes the hierarchy path and search the depth of the structure
/// for a match.
/// 
/// If the Resolution process fails it will return a null.
/// </summary>
[System.Serializable]
[AdvancedInspector.AdvancedInspector( true, true )]
public class ResolvableTransformReference
{
    /// <summary>
    /// This is the exported path for this Transform.
    /// </summary>
    [AdvancedInspector.GroupAttribute( "Transform Ref", Expandable = false, Priority = -1 ) ]
    [SerializeField]
    [ReadOnly]
    private string m_HierarchyPath;

    /// <summary>
    /// The current selected Transform (if any).
    /// </summary>
    private Transform m_TargetTransform;

    /// <summary>
    /// Attempt the resolution of the Transform in the level, by parsing the Hierarchy Path
    /// </summary>
    /// <returns>The resolved Transform if any, null otherwise</returns>
    public Transform Resolve()
    {
        // A stored transform is returned without searching again, so the path is only looked up
        // until a match has been cached; a failed search is tried again on the next call.
        if (m_TargetTransform == null && !string.IsNullOrEmpty(m_HierarchyPath))
        {
            // GameObject.Find only sees active objects, so a path to an inactive object gives
            // null.
            GameObject lFoundObject = GameObject.Find(m_HierarchyPath);
            if (lFoundObject != null)
            {
                m_TargetTransform = lFoundObject.transform;
            }
        }

        return m_TargetTransform;
    }

    /// <summary>
    /// Resolve the actual hierarchy name for the reference object.
    /// </summary>
    public void ResolvePath()
    {
        // Needs a target already set on this instance; an empty path from the helper keeps the old
        // path and logs an error.
        if (m_TargetTransform != null)
        {
            string givenPath = Generic.GameObjectPath(m_TargetTransform.gameObject);

            if (!string.IsNullOrEmpty(givenPath))
            {
                m_HierarchyPath = givenPath;
            }
            else
            {
                Debug.LogError(string.Format("ResolvableTransformReference: Could not Resolve Path. GameObject = {0}", m_TargetTransform.name));
            }
        }
        else
        {
            Debug.LogError("ResolvableTransformReference:ResolvePath Null Transform");
        }
    }
}
