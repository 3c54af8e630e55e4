/*
 * Theme asset holding the enemy definitions as ObjectDetails, created from the Theme/Enemies menu.
 */
using UnityEngine;
using AdvancedInspector;

[CreateAssetMenu(fileName = "New Enemies", menuName = "Theme/Enemies")]
[AdvancedInspector(true)]
[ExpandableAttribute(true)]
public class EnemiesScriptableObject : ScriptableObject 
{
    public ObjectDetails[] m_EnemiesDetails;
}
