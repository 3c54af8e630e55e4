// Stand-in for NGUI's UIProgressBar (NGUI not shipped): a 0..1 value; a change runs onChange with UIProgressBar.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	/// <summary>The bar whose onChange delegates are running, else null.</summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			mValue = val;
			if (current != null) return;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = null;
			}
		}
	}
}
