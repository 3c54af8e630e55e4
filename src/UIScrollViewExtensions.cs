using UnityEngine;

public static class UIScrollViewExtensions
{
	/// <summary>
	/// Returns left, top, right and bottom differences between the widget's bounds and the panel's
	/// base clip region, measured in the panel parent's space. A negative left value means the
	/// widget begins left of the clip's left edge.
	/// </summary>
	public static Vector4 GetOffsetsRelativeToVisibleRegion(this UIScrollView lScrollView, UIWidget lWidget)
	{
		//Relative to the panel of the scroll view of the the passed in widget.
		Bounds widgetBounds = lWidget.CalculateBounds(lScrollView.panel.transform.parent);

		Bounds clipBounds = new Bounds(
			new Vector3(lScrollView.panel.baseClipRegion.x, lScrollView.panel.baseClipRegion.y, 0.0f),
			new Vector3(lScrollView.panel.baseClipRegion.z, lScrollView.panel.baseClipRegion.w, 0.0f)
			);

		// x is the left, y the top, z the right and w the bottom offset.
		return new Vector4 (
			widgetBounds.min.x - clipBounds.min.x, // left offset.
			widgetBounds.max.y - clipBounds.max.y, // (bounds top) - (visible clip region top).
			widgetBounds.max.x - clipBounds.max.x, // right
			widgetBounds.min.y - clipBounds.min.y // bottom
		);
	}
}
