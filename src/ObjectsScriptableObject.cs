/*
 * Theme asset holding general object definitions as ObjectDetails, created from the Theme/Objects
 * menu.
 */
using UnityEngine;
using AdvancedInspector;

[CreateAssetMenu(fileName = "New Objects", menuName = "Theme/Objects")]
[AdvancedInspector(true)]
[ExpandableAttribute(true)]
public class ObjectsScriptableObject : ScriptableObject 
{
    public ObjectDetails[] m_ObjectDetails;
}
