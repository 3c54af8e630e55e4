using UnityEngine;
using AdvancedInspector;

/// <summary>
/// Theme asset holding named scales.
/// </summary>
[CreateAssetMenu(fileName = "New Scales", menuName = "Theme/Scales")]
[AdvancedInspector(true)]
[ExpandableAttribute(true)]
public class ScalesScriptableObject : ScriptableObject 
{
    public NamedScale[] m_NamedScales;
}
