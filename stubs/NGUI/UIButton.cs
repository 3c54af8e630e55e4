// Stand-in for NGUI's UIButton (NGUI not shipped): runs its onClick delegates when it receives OnClick while enabled, with UIButton.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick delegates are running, else null.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>
	/// Enabled and clickable: the component is enabled and its collider (3D or 2D) is enabled. NGUI only
	/// reaches objects through their collider; here a button with no collider at all counts as clickable,
	/// since taps are delivered by name.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			if (col != null) return col.enabled;
			Collider2D col2D = GetComponent<Collider2D>();
			if (col2D != null) return col2D.enabled;
			return true;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			Collider2D col2D = GetComponent<Collider2D>();
			if (col != null) col.enabled = value;
			else if (col2D != null) col2D.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}
