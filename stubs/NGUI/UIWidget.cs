// Stand-in for NGUI's UIWidget (NGUI not shipped): colour/alpha, depth, size and pivot, with the rectangle's corners and bounds worked out from the transform.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	/// <summary>Never below 2, NGUI's smallest widget size.</summary>
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	/// <summary>NGUI rebuilds the widget's geometry on the next draw; nothing is drawn here.</summary>
	public void MarkAsChanged() { }

	/// <summary>Points the four anchors at go (null clears them) with the given pixel offsets from its edges.</summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		SetAnchorPoint(leftAnchor, t, 0f, left);
		SetAnchorPoint(bottomAnchor, t, 0f, bottom);
		SetAnchorPoint(rightAnchor, t, 1f, right);
		SetAnchorPoint(topAnchor, t, 1f, top);
	}

	static void SetAnchorPoint(AnchorPoint anchor, Transform target, float relative, int absolute)
	{
		anchor.target = target;
		anchor.rect = target != null ? target.GetComponent<UIRect>() : null;
		anchor.relative = relative;
		anchor.absolute = absolute;
	}

	/// <summary>Where the pivot sits inside the rectangle: 0 = left/bottom, 1 = right/top.</summary>
	Vector2 pivotOffset
	{
		get
		{
			float x = (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) ? 0f :
				(mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) ? 1f : 0.5f;
			float y = (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) ? 0f :
				(mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) ? 1f : 0.5f;
			return new Vector2(x, y);
		}
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth;
			float y0 = -po.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	/// <summary>The widget's rectangle in relativeParent's space (its own space when null).</summary>
	public Bounds CalculateBounds(Transform relativeParent)
	{
		Vector3[] corners = relativeParent == null ? localCorners : worldCorners;
		if (relativeParent != null)
		{
			for (int i = 0; i < 4; ++i) corners[i] = relativeParent.InverseTransformPoint(corners[i]);
		}
		Bounds b = new Bounds(corners[0], Vector3.zero);
		for (int i = 1; i < 4; ++i) b.Encapsulate(corners[i]);
		return b;
	}
}
