using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A page of the UISwipeMenu. Forwards focus and targeting notifications to every ISwipeMenuPanel
/// component on the same object, and passes drags and presses on to the parent scroll view.
/// </summary>

[DisallowMultipleComponent]
[AddComponentMenu("NGUI/Extension/Swipe Menu/Swipe Menu Panel")]
public class UISwipeMenuPanel : UIWidget
{
	#region Private
	
	private delegate void	ISwipeCallback (ISwipeMenuPanel lISwipeMenuPanel);

	private List<ISwipeMenuPanel>	m_ComponenetsList;
	/// <summary>
	/// The list is refilled on every read, so components added or removed at runtime are picked up;
	/// the one list is reused to avoid allocating each time.
	/// </summary>
	private List<ISwipeMenuPanel> ISwipeMenuComponents
	{
		get
		{
			if(m_ComponenetsList == null )
			{
				m_ComponenetsList = new List<ISwipeMenuPanel>(2);
			}
			
			m_ComponenetsList.Clear();
			
			GetComponents<ISwipeMenuPanel>(m_ComponenetsList);
			
			return m_ComponenetsList;
		}
	}
	
	/// <summary>
	/// A null callback does nothing.
	/// </summary>
	private void ForeachISwipeMenuPanel (ISwipeCallback lMethod)
	{
		if(lMethod == null) return;
		
		foreach (ISwipeMenuPanel lItem in ISwipeMenuComponents)
		{
			lMethod(lItem);
		}
	}
	#endregion
	
	public void GainedFocus()
	{
		ForeachISwipeMenuPanel(delegate(ISwipeMenuPanel lObj) {lObj.GainedFocus();});
	}
	
	public void LostFocus()
	{
		ForeachISwipeMenuPanel(delegate(ISwipeMenuPanel lObj) {lObj.LostFocus();});
	}
	
	public void GainedTargeting()
	{
		ForeachISwipeMenuPanel(delegate(ISwipeMenuPanel lObj) {lObj.GainedTargeting();});
	}
	
	public void LostTargeting()
	{
		ForeachISwipeMenuPanel(delegate(ISwipeMenuPanel lObj) {lObj.LostTargeting();});
	}

	
	
	/// <summary>
	/// Horizontal drag is peformed on the parent scroll view of the UISwipeMenu here
	/// </summary>
	
	public void Drag()
	{
		// Only the direct parent is checked; with no parent or no UIScrollView on it, the drag
		// does nothing.
		Transform lParent = transform.parent;	// Get the transform parent
		
		if(lParent == null) return;
		
		UIScrollView lScrollview = lParent.GetComponent<UIScrollView>();	// Get ther ScrollView
		
		if(lScrollview == null) return;
		
		lScrollview.Drag();
	}
	
	/// <summary>
	/// Same lookup as Drag: with no parent or no UIScrollView on it, the press does nothing.
	/// </summary>
	public void Press(bool lPressed)
	{
		Transform lParent = transform.parent;	// Get the transform parent
		
		if(lParent == null) return;
		
		UIScrollView lScrollview = lParent.GetComponent<UIScrollView>();	// Get ther ScrollView
		
		if(lScrollview == null) return;
		
		lScrollview.Press(lPressed);
	}
}
