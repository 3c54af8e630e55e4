// Stand-in for NGUI's UIScrollView (NGUI not shipped): drags and scrolls its panel's content along the allowed axes (the panel moves one way, its clip offset the other).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	/// <summary>Which point of the content lines up with the same point of the panel.</summary>
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	/// <summary>The allowed axes when movement is Custom.</summary>
	public Vector2 customMovement = new Vector2(1f, 0f);
	/// <summary>UI units moved per unit of mouse wheel.</summary>
	public float scrollWheelFactor = 25f;

	/// <summary>Called when a drag first moves the content.</summary>
	public OnDragNotification onDragStarted;

	UIPanel mPanel;
	bool mPressed;
	bool mDragStarted;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	/// <summary>A press starts a drag (stopping any spring); a release ends it.</summary>
	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		mPressed = pressed;
		mDragStarted = false;
		if (pressed)
		{
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
		}
	}

	/// <summary>While pressed, moves the content by the current touch's movement (screen pixels turned into UI units).</summary>
	public void Drag()
	{
		if (!mPressed || !enabled || !gameObject.activeInHierarchy || UICamera.currentTouch == null) return;
		if (!mDragStarted)
		{
			mDragStarted = true;
			if (onDragStarted != null) onDragStarted();
		}
		Vector2 delta = UICamera.currentTouch.delta * UIRoot.GetPixelSizeAdjustment(gameObject);
		MoveRelative(new Vector3(delta.x, delta.y, 0f));
	}

	/// <summary>Mouse wheel: moves the content along its axis (vertical first) by delta * scrollWheelFactor.</summary>
	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || scrollWheelFactor == 0f) return;
		float amount = delta * scrollWheelFactor;
		if (canMoveVertically) MoveRelative(new Vector3(0f, -amount, 0f));
		else if (canMoveHorizontally) MoveRelative(new Vector3(amount, 0f, 0f));
	}

	void MoveRelative(Vector3 relative)
	{
		if (!canMoveHorizontally) relative.x = 0f;
		if (!canMoveVertically) relative.y = 0f;
		transform.localPosition += relative;
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			panel.clipOffset = co;
		}
	}
}
