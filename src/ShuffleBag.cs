using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the items in a random order without repeats: every item comes out once before any
/// comes out again. When the bag empties it is refilled with all the items.
/// </summary>
public class ShuffleBag<T>
{
    private readonly List<T> m_Items;
    private readonly List<T> m_Remaining;

    public ShuffleBag(IEnumerable<T> lItems)
    {
        m_Items = new List<T>(lItems);
        m_Remaining = new List<T>(m_Items.Count);
    }

    /// <summary>
    /// A random item of those not yet drawn this round; an empty bag gives default(T).
    /// </summary>
    public T Next()
    {
        if (m_Items.Count == 0)
        {
            return default(T);
        }

        if (m_Remaining.Count == 0)
        {
            m_Remaining.AddRange(m_Items);
        }

        int lIndex = Random.Range(0, m_Remaining.Count);
        T lItem = m_Remaining[lIndex];
        m_Remaining.RemoveAt(lIndex);
        return lItem;
    }
}
