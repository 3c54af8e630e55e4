/*
 * Screen that takes one life from the stored count when shown and displays the count before and
 * after.
 */
using UnityEngine;

public class LifeLostScreen : UISingletonScreen<LifeLostScreen> {
	protected override string m_ScreenName
	{
		get { return "LifeLostInternal"; }
	}
	[SerializeField]
	private UILabel m_OldLives;
	[SerializeField]
	private UILabel m_NewLives;

	public override void ShowMenu()
	{
		int newLives = SingletonMonoBehaviour<User>.Instance.DecrementSetting("Player_Lives");
		if(m_OldLives != null)
		{
			// The old count is rebuilt as the new count plus one, e.g. 2 left shows 3 then 2.
			m_OldLives.text = (newLives+1).ToString();
		}
		if(m_NewLives != null)
		{
			m_NewLives.text = newLives.ToString();
		}
		base.ShowMenu ();
	}
}
