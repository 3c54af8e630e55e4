/*
 * Gives subclasses bounds-checked access to an inspector-edited array of transform references. It
 * returns null rather than throwing for a null array, an out-of-range index or an empty slot.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true, true)]
public class CollectablePath<T> : MonoBehaviour where T : ResolvableTransformReference
{
    [SerializeField, Expandable]
	private T[] m_PathPoints;

	protected T GetPathData(int lIndex)
	{
		if (m_PathPoints != null && lIndex < m_PathPoints.Length && lIndex >= 0 && m_PathPoints[lIndex] != null)
		{
			return m_PathPoints[lIndex];
		}

		return null;
	}

	protected Transform GetPathPoint(int lIndex)
	{
		if (m_PathPoints != null && lIndex < m_PathPoints.Length && lIndex >= 0 && m_PathPoints[lIndex] != null)
		{
			return m_PathPoints[lIndex].Resolve();
		}

		return null;
	}

    /// <summary>
    /// Counts null slots too, so GetPathPoint can still return null below this count.
    /// </summary>
    protected int GetPathPointCount()
    {
        if (m_PathPoints != null)
        {
            return m_PathPoints.Length;
        }

        return 0;
    }
}
