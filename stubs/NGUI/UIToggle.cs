// Stand-in for NGUI's UIToggle (NGUI not shipped): an on/off value flipped by OnClick; a change runs onChange with UIToggle.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	/// <summary>The toggle whose onChange delegates are running, else null.</summary>
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mIsActive = true;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value) return;
			mIsActive = value;
			UIToggle before = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = before;
			}
		}
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}
