/*
 * Holds a weighted palette of decoration references identified by GUID. GetRandomElement keeps
 * items that have a GUID, that ThemeManager can resolve and whose threshold is within the caller's
 * value, then picks one with probability proportional to its weight. CalculateProbability gives a
 * weight's share of the total over items with a GUID.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AutoDecorationItem
{
    public string m_ReferenceGUID;
    public float m_Threshold;
    public float m_Weight;

    [System.NonSerialized]
    public string m_ReferencedTypeName;

    public AutoDecorationItem()
    {
        m_ReferenceGUID = string.Empty;
        m_ReferencedTypeName = string.Empty;
    }
}

public class AutoDecorationPalette : ScriptableObject 
{
    public List<AutoDecorationItem> m_Items;
    public float m_Density = 0.01f;

    /// <summary>
    /// Sums the weights of all items with a non-empty GUID, without the ThemeManager or threshold
    /// checks GetRandomElement applies, so it does not account for items that method filters out;
    /// returns 0 when the list is missing or the sum is not positive.
    /// </summary>
    public float CalculateProbability( float lWeight )
    {
        if ( m_Items == null )
        {
            return 0.0f;
        }

        float weightSum = 0.0f;
        for ( int i = 0; i < m_Items.Count; ++i )
        {
            if ( m_Items[ i ] == null )
            {
                continue;
            }

            if ( string.IsNullOrEmpty( m_Items[ i ].m_ReferenceGUID ) )
            {
                continue;
            }

            weightSum += m_Items[ i ].m_Weight;
        }

        if (weightSum <= 0f)
        {
            return 0.0f;
        }

        return lWeight / weightSum;
    }

    public string GetRandomElement( float lThreshold )
    {
        if ( m_Items == null )
        {
            return null;
        }

        float weightSum = 0.0f;
        for ( int i = 0; i < m_Items.Count; ++i )
        {
            if ( m_Items[ i ] == null )
            {
                continue;
            }

            if ( string.IsNullOrEmpty( m_Items[ i ].m_ReferenceGUID ) )
            {
                continue;
            }

            ObjectDetails od = SingletonMonoBehaviour<ThemeManager>.Instance.GetObjectById( m_Items[ i ].m_ReferenceGUID );

            if ( od == null )
            {
                continue;
            }

            // Items whose threshold is above the caller's value are excluded.
            if ( m_Items[ i ].m_Threshold > lThreshold )
            {
                continue;
            }

            weightSum += m_Items[ i ].m_Weight;
        }

        if ( weightSum <= 0f )
        {
            return null;
        }

        // Roulette pick: r falls between 0 and the total, and the second pass returns the first
        // item whose running sum reaches r; with weights 1 and 3 the total is 4, and r = 2.5 skips
        // the first (sum 1) and picks the second (sum 4).
        float r = Random.Range(0f, 1f) * weightSum;

        weightSum = 0.0f;
        for (int i = 0; i < m_Items.Count; ++i)
        {
            if (m_Items[i] == null)
            {
                continue;
            }

            if (string.IsNullOrEmpty(m_Items[i].m_ReferenceGUID))
            {
                continue;
            }

            ObjectDetails od = SingletonMonoBehaviour<ThemeManager>.Instance.GetObjectById(m_Items[i].m_ReferenceGUID);

            if (od == null)
            {
                continue;
            }

            if (m_Items[i].m_Threshold > lThreshold)
            {
                continue;
            }

            // Zero-weight items are skipped so that r = 0 cannot select them.
            if ( m_Items[ i ].m_Weight == 0f )
            {
                continue;
            }

            weightSum += m_Items[i].m_Weight;
            if (r <= weightSum)
            {
                return m_Items[ i ].m_ReferenceGUID;
            }
        }

        // Reached only if no running sum reaches r.
        return null;
    
    }
}
