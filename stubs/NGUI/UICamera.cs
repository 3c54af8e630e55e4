// Stand-in for NGUI's UICamera (NGUI not shipped): the current touch and input state NGUI event handlers read, and (stand-in only) Tap, which delivers a click to an object as NGUI does.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Mouse,
		Touch,
		Controller,
	}

	/// <summary>One touch (or mouse button): how it moved in the last frame and since it went down.</summary>
	public class MouseOrTouch
	{
		public Vector2 delta;
		public Vector2 totalDelta;
	}

	/// <summary>The touch being processed, else null.</summary>
	public static MouseOrTouch currentTouch;
	/// <summary>Id of that touch: 0 and up for fingers, -1 for the left mouse button, -100 for none.</summary>
	public static int currentTouchID = -100;
	/// <summary>World position of the last hit.</summary>
	public static Vector3 lastWorldPosition = Vector3.zero;

	static ControlScheme mScheme = ControlScheme.Mouse;

	/// <summary>The kind of input used last.</summary>
	public static ControlScheme currentScheme { get { return mScheme; } set { mScheme = value; } }

	/// <summary>
	/// Stand-in only (the host's "tap NAME"): a finger press and release on target, as NGUI sends them when
	/// the touch hits the object's collider: OnPress(true), OnPress(false), then OnClick, to every component
	/// of the object (no receiver needed), with currentTouch set (not moving) while they run. So a
	/// UIButton there runs its onClick delegates when enabled. An inactive object gets nothing.
	/// </summary>
	public static void Tap(GameObject target)
	{
		if (target == null || !target.activeInHierarchy) return;

		currentScheme = ControlScheme.Touch;
		currentTouchID = 0;
		lastWorldPosition = target.transform.position;
		currentTouch = new MouseOrTouch();
		try
		{
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			if (target != null) target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (target != null && target.activeInHierarchy) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		finally
		{
			currentTouch = null;
			currentTouchID = -100;
		}
	}
}
