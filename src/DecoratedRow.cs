/*
 * Describes a row's decoration bands along the world X axis and keeps an optional list of
 * palettes. The bands are an inner range around the row's position, plus an outer margin beyond
 * it. Edge points are recomputed from the current position on every read.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true, false)]
public abstract class DecoratedRow : BaseRow
{
	[SerializeField, Group("Decoration")]
	AutoDecorationPalette[] m_Palettes;

	[SerializeField, Group("Decoration"), RangeValue(-50, 50), DescriptorAttribute("Path Inner", "")]
	RangeFloat m_PathInner = new RangeFloat(-10, 10);

	[SerializeField, Group("Decoration"), RangeValue(-50, 50), DescriptorAttribute("Path Outer", "")]
	RangeFloat m_PathOuter = new RangeFloat(-10, 10);

	public RangeFloat PathInner
	{
		get
		{
			return m_PathInner;
		}
	}

	public RangeFloat PathOuter
	{
		get
		{
			return m_PathOuter;
		}
	}

	public Vector3 InnerLeft
	{
		get
		{
			return transform.position + (Vector3.right * m_PathInner.min);
		}
	}

	public Vector3 InnerRight
	{
		get
		{
			return transform.position + (Vector3.right * m_PathInner.max);
		}
	}

	public Vector3 OuterLeft
	{
		get
		{
			// The outer edges stack the outer range on top of the inner one. With both at the
			// default -10..10, OuterLeft is the position plus (-20, 0, 0).
			return transform.position + (Vector3.right * (m_PathInner.min + m_PathOuter.min));
		}
	}

	public Vector3 OuterRight
	{
		get
		{
			return transform.position + (Vector3.right * (m_PathInner.max + m_PathOuter.max));
		}
	}

	/// <summary>
	/// The sizes use only the outer range, so the defaults give 10 on each side.
	/// </summary>
	public float SizeLeft
	{
		get
		{
			return -PathOuter.min;
		}
	}

	public float SizeRight
	{
		get
		{
			return PathOuter.max;
		}
	}

	public int PalettesCount
	{
		get
		{
			if (m_Palettes == null)
			{
				return 0;
			}

			return m_Palettes.Length;
		}
	}

	public AutoDecorationPalette GetPalette(int lIndex)
	{
		if (m_Palettes == null)
		{
			return null;
		}

		if (lIndex < 0 || lIndex >= m_Palettes.Length)
		{
			return null;
		}

		return m_Palettes[lIndex];
	}
}
