/*
 * Theme asset listing death effects keyed by player death type. InitDeathObjects asks every entry
 * to set up its effect objects. FindDeath returns the first entry whose type matches, or null when
 * none does, so a duplicate type after the first is never returned.
 */
using UnityEngine;
using AdvancedInspector;

[CreateAssetMenu(fileName = "New DeathEffects", menuName = "Theme/DeathEffects")]
[AdvancedInspector(true)]
[ExpandableAttribute(true)]
public class DeathEffectsScriptableObject : ScriptableObject 
{
    public DeathEffectDetails[] m_DeathEffects;

    public void InitDeathObjects()
    {
        for(int i = 0; i < m_DeathEffects.Length; ++i)
        {
            m_DeathEffects[i].InitEffectObjects();
        }
    }

    public DeathEffectDetails FindDeath(ePlayerDeaths lPlayerDeaths)
    {
        for(int i = 0; i < m_DeathEffects.Length; ++i)
        {
            if(m_DeathEffects[i].m_Type == lPlayerDeaths)
            {
                return m_DeathEffects[i];
            }
        }

        return null;
    }
}
