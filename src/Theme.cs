/*
 * Holds one theme's authored data arrays and its audio settings. InitDeathObjects asks each death
 * effect to set up its effect objects, and FindDeath returns the first effect whose m_Type matches
 * the requested death. ToString returns m_ThemeName.
 */
using AdvancedInspector;
using UnityEngine;

[AdvancedInspector(true, false)]
[Expandable(true)]
public class Theme : MonoBehaviour
{
	[Background(1f, 1f, 0.9f)]
    public PlatformDetails[] m_PlatformDetails;

	[Background(1f, 1f, 0.9f)]
    public ObjectDetails[] m_ObjectDetails;

	[Background(1f, 1f, 0.9f)]
    public CollectableDetails[] m_CollectableDetails;

	[Background(1f, 1f, 0.9f)]
    public ObjectDetails[] m_EnemyDetails;

    [Background(0.6f, 0.6f, 0.8f)]
	public ObjectGroup[] m_ObjectGroups;

	[Background(0.6f, 0.8f, 0.6f)]
	public NamedScale[] m_NamedScales;

	[Background(0.8f, 0.6f, 0.6f)]
    public DeathEffectDetails[] m_DeathEffects;

	[Expandable(false)]
    public ThemeAudio m_ThemeAudio;

    public string m_ThemeName = string.Empty;

    public override string ToString()
    {
        return m_ThemeName;
    }

    public void InitDeathObjects()
    {
        int tempCounter = 0;
        // This throws if m_DeathEffects is null; an empty array does nothing.
        while (tempCounter < m_DeathEffects.Length)
        {
            m_DeathEffects[tempCounter].InitEffectObjects();
            tempCounter++;
        }
    }

    public DeathEffectDetails FindDeath(ePlayerDeaths lPlayerDeaths)
    {
        int tempCount = 0;
        // The scan returns the earliest entry of a matching type, so duplicate types after it are
        // never reached. It gives null when nothing matches.
        while (tempCount < m_DeathEffects.Length)
        {
            if (m_DeathEffects[tempCount].m_Type == lPlayerDeaths)
            {
                return m_DeathEffects[tempCount];
            }

            tempCount++;
        }

        return null;
    }


}
