/*
 * Theme asset holding the platform definitions, created from the Theme/Platforms menu.
 */
using AdvancedInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "New Platforms", menuName = "Theme/Platforms")]
[AdvancedInspector(true)]
[Expandable(true)]
public class PlatformsScriptableObject : ScriptableObject
{
    public PlatformDetails[] m_PlatformDetails;
}
