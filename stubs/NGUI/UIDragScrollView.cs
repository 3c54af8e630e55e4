// Stand-in for NGUI's UIDragScrollView (NGUI not shipped): passes presses, drags and wheel scrolls on its object to a scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	/// <summary>The scroll view to drive; the one above this object when null.</summary>
	public UIScrollView scrollView;

	UIScrollView target
	{
		get
		{
			if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			return scrollView;
		}
	}

	void OnPress(bool pressed)
	{
		if (target != null && enabled) target.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (target != null && enabled) target.Drag();
	}

	void OnScroll(float delta)
	{
		if (target != null && enabled) target.Scroll(delta);
	}
}
