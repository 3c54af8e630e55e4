// Stand-in for NGUI's UIPanel (NGUI not shipped): depth, alpha and the clip region (base region moved by the clip offset) that panels and scroll views use.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public bool cullWhileDragging = true;
	public bool softBorderPadding = true;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

	/// <summary>Centre x, y and size z (width), w (height) of the clip region before the offset.</summary>
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	/// <summary>Scroll views move the panel one way and this offset the other, so the visible region stays put.</summary>
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	/// <summary>
	/// With clipping, the clip region (moved by the clip offset) in the panel's space; without, the area the
	/// drawing camera sees (or the screen, centred on the panel, when there is no camera).
	/// </summary>
	public override Vector3[] localCorners
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
			{
				Camera cam = anchorCamera;
				if (cam != null)
				{
					float dist = Mathf.Abs(cam.transform.InverseTransformPoint(cachedTransform.position).z);
					Vector3[] corners = new Vector3[]
					{
						cam.ViewportToWorldPoint(new Vector3(0f, 0f, dist)),
						cam.ViewportToWorldPoint(new Vector3(0f, 1f, dist)),
						cam.ViewportToWorldPoint(new Vector3(1f, 1f, dist)),
						cam.ViewportToWorldPoint(new Vector3(1f, 0f, dist)),
					};
					for (int i = 0; i < 4; ++i) corners[i] = cachedTransform.InverseTransformPoint(corners[i]);
					return corners;
				}
				Vector2 size = NGUITools.screenSize * UIRoot.GetPixelSizeAdjustment(gameObject);
				return Rectangle(0f, 0f, size.x, size.y);
			}
			return Rectangle(mClipOffset.x + mClipRange.x, mClipOffset.y + mClipRange.y, mClipRange.z, mClipRange.w);
		}
	}

	static Vector3[] Rectangle(float cx, float cy, float w, float h)
	{
		float x0 = cx - 0.5f * w;
		float y0 = cy - 0.5f * h;
		float x1 = x0 + w;
		float y1 = y0 + h;
		return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
	}
}
