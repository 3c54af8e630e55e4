// Stand-in for NGUI's UIButtonColor (NGUI not shipped): a button state (normal, hover, pressed, disabled) shown as the target widget's colour.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	/// <summary>The object whose widget is coloured; this object when null.</summary>
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;

	bool mHasDefault;
	Color mDefaultColor;

	/// <summary>Colours the target widget for the state, at once (the normal colour is the one it had at first).</summary>
	public void SetState(State state, bool instant)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget == null) return;
		if (!mHasDefault)
		{
			mHasDefault = true;
			mDefaultColor = widget.color;
		}
		switch (state)
		{
			case State.Hover: widget.color = hover; break;
			case State.Pressed: widget.color = pressed; break;
			case State.Disabled: widget.color = disabledColor; break;
			default: widget.color = mDefaultColor; break;
		}
	}
}
