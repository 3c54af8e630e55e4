// Stand-in for NGUI's NGUIMath (NGUI not shipped): placing a UI element over a world object, and the widget bounds that tables lay out by.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>
	/// Moves trans (a UI element) so it shows over target: target's screen position through the camera
	/// that draws it, back into the UI camera's world, rounded to whole units in trans's parent.
	/// </summary>
	public static void OverlayPosition(Transform trans, Transform target)
	{
		Camera worldCam = NGUITools.FindCameraForLayer(target.gameObject.layer);
		Camera uiCam = NGUITools.FindCameraForLayer(trans.gameObject.layer);
		if (worldCam == null || uiCam == null) return;

		Vector3 pos = worldCam.WorldToViewportPoint(target.position);
		pos = uiCam.ViewportToWorldPoint(pos);
		if (trans.parent != null) pos = trans.parent.InverseTransformPoint(pos);
		pos.x = Mathf.FloorToInt(pos.x + 0.5f);
		pos.y = Mathf.FloorToInt(pos.y + 0.5f);
		pos.z = 0f;
		trans.localPosition = pos;
	}

	/// <summary>Bounds, in root's space, of the enabled widgets on root and its active children.</summary>
	internal static Bounds CalculateRelativeWidgetBounds(Transform root)
	{
		UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>();
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		for (int i = 0; i < widgets.Length; ++i)
		{
			if (!widgets[i].enabled) continue;
			Bounds wb = widgets[i].CalculateBounds(root);
			if (!any)
			{
				b = wb;
				any = true;
			}
			else
			{
				b.Encapsulate(wb);
			}
		}
		return b;
	}
}
