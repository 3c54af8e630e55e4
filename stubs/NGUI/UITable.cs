// Stand-in for NGUI's UITable (NGUI not shipped): lays its children out in rows and columns sized by their widgets' bounds, on Start and when asked.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up,
	}

	/// <summary>Cells per row; 0 = one row with every child.</summary>
	public int columns = 0;
	public Direction direction = Direction.Down;
	/// <summary>Space around each cell.</summary>
	public Vector2 padding = Vector2.zero;
	/// <summary>When false, inactive children keep their cells.</summary>
	public bool hideInactive = true;

	bool mReposition;

	/// <summary>Setting true lays the table out on its next Update.</summary>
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
		if (mReposition) Reposition();
		enabled = false;
	}

	/// <summary>
	/// Places the children in sibling order: each column as wide as its widest cell and each row as tall as
	/// its tallest, every cell's content at the top-left of its cell, rows going down (or up).
	/// </summary>
	public void Reposition()
	{
		mReposition = false;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
		}
		if (children.Count == 0) return;

		int cols = columns > 0 ? columns : children.Count;
		int rows = (children.Count + cols - 1) / cols;
		Bounds[] bounds = new Bounds[children.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < children.Count; ++i)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(children[i]);
			Vector3 scale = children[i].localScale;
			b.min = Vector3.Scale(b.min, scale);
			b.max = Vector3.Scale(b.max, scale);
			bounds[i] = b;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], b.size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], b.size.y);
		}

		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < children.Count; ++c)
			{
				int i = r * cols + c;
				Bounds b = bounds[i];
				Transform t = children[i];
				Vector3 pos = t.localPosition;
				pos.x = x + padding.x - b.min.x;
				pos.y = direction == Direction.Down ? -(y + padding.y) - b.max.y : y + padding.y - b.min.y;
				t.localPosition = pos;
				x += colWidth[c] + padding.x * 2f;
			}
			y += rowHeight[r] + padding.y * 2f;
		}
	}
}
