/*
 * A decorated row that can be mirrored: setting Mirror negates the local X of every
 * ObjectReference beneath it. The row also carries an X range.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(false, false)]
public class TemplateRow : DecoratedRow
{
	[SerializeField]
	bool m_Mirror;

	[AdvancedInspector.Inspect]
	public bool Mirror
	{
		get
		{
			return m_Mirror;
		}

		// Every assignment flips positions again, even when the value is unchanged, so assigning
		// true twice restores the original layout.
		set
		{
			m_Mirror = value;

			FlipRow();
		}
	}

	[SerializeField, Inspect, RangeValue(-10, 10), DescriptorAttribute("X Range", "")]
	RangeFloat m_XRange = new RangeFloat(0, 0);

	public RangeFloat XRange
	{
		get
		{
			return m_XRange;
		}
	}

	void FlipRow()
	{
		ObjectReference[] lReferences = GetComponentsInChildren<ObjectReference>();

		for (int i = 0; i < lReferences.Length; ++i)
		{
			Vector3 lPos = lReferences[i].transform.localPosition;
			lPos.x *= -1;
			lReferences[i].transform.localPosition = lPos;
		}
	}
}
