// Stand-in for NGUI's UIGrid (NGUI not shipped): lays its children out in fixed-size cells, row by row (or column by column), on Start and when asked.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>Cells per row (Horizontal) or per column (Vertical); 0 = no limit.</summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>When false, inactive children keep their cells.</summary>
	public bool hideInactive = false;

	bool mReposition;

	/// <summary>Setting true lays the grid out on its next Update.</summary>
	public bool repositionNow
	{
		set
		{
			if (!value) return;
			mReposition = true;
			enabled = true;
		}
	}

	void Start()
	{
		Reposition();
		enabled = false;
	}

	void Update()
	{
		Reposition();
		enabled = false;
	}

	/// <summary>Places the children, in sibling order, from the grid's origin: x grows right, y grows down.</summary>
	public void Reposition()
	{
		mReposition = false;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
		}

		int x = 0;
		int y = 0;
		for (int i = 0; i < children.Count; ++i)
		{
			Transform t = children[i];
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
