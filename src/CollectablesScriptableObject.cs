/*
 * Theme asset holding the collectable definitions as one serialized array, created from the
 * Theme/Collectables asset menu.
 */
using UnityEngine;
using AdvancedInspector;

[CreateAssetMenu(fileName = "New Collectables", menuName = "Theme/Collectables")]
[AdvancedInspector(true)]
[ExpandableAttribute(true)]
public class CollectablesScriptableObject : ScriptableObject 
{
    public CollectableDetails[] m_CollectableDetails;
}
