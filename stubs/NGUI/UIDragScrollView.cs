// Stand-in for NGUI's UIDragScrollView (NGUI not shipped): passes presses on its object to a scroll view.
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
}
