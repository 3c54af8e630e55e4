// Stand-in for NGUI's UIPopupList (NGUI not shipped): a list of items and the chosen one; a change runs onChange with UIPopupList.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	/// <summary>The list whose onChange delegates are running, else null.</summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (mSelectedItem == null) return;
			UIPopupList before = current;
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

	public void Clear()
	{
		items.Clear();
	}
}
