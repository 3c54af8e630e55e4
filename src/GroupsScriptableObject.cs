/*
 * Theme asset holding an array of object groups, created from the Theme/Groups menu.
 */
using UnityEngine;
using AdvancedInspector;

[CreateAssetMenu(fileName = "New Groups", menuName = "Theme/Groups")]
[AdvancedInspector(true)]
[ExpandableAttribute(true)]
public class GroupsScriptableObject : ScriptableObject 
{
    public ObjectGroup[] m_ObjectGroups;
}
