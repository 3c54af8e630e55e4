// Stand-in for NGUI's UIRect (NGUI not shipped): base of widgets and panels, with cached transform, corners and the four anchor points (kept as data).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;
		[System.NonSerialized] public UIRect rect;
		[System.NonSerialized] public Camera targetCam;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }

		/// <summary>Anchors to whichever of the target's near edge, centre or far edge gives the smallest offset.</summary>
		public void SetToNearest(float abs0, float abs1, float abs2)
		{
			float best = abs0;
			relative = 0f;
			if (Mathf.Abs(abs1) < Mathf.Abs(best)) { best = abs1; relative = 0.5f; }
			if (Mathf.Abs(abs2) < Mathf.Abs(best)) { best = abs2; relative = 1f; }
			absolute = Mathf.FloorToInt(best + 0.5f);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	/// <summary>The camera that draws this rect: the first camera whose culling mask holds its layer.</summary>
	public Camera anchorCamera { get { return NGUITools.FindCameraForLayer(gameObject.layer); } }

	public abstract float alpha { get; set; }

	/// <summary>Bottom-left, top-left, top-right, bottom-right, in the rect's own space.</summary>
	public abstract Vector3[] localCorners { get; }

	/// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			for (int i = 0; i < 4; ++i) corners[i] = cachedTransform.TransformPoint(corners[i]);
			return corners;
		}
	}
}
