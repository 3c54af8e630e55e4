/*
 * Intro screen that shows the current level's localised name, or a fixed fallback when no level is
 * set, and hides itself when its fade-out finishes.
 */
using UnityEngine;

public class Intro : UISingletonScreen<Intro> {

	[SerializeField]
	private UILabel m_LevelName;
	
	protected override string m_ScreenName
	{
		get { return "IntroInternal"; }
	}
	
	public override void ShowMenu()
	{
		if (SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CurrentLevelField != null)
		{
			m_LevelName.text = SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CurrentLevelField.Meta.LocalisedName;
		}
		else
		{
			m_LevelName.text = "Unknown Name";
		}
		base.ShowMenu();
	}
	
	public override void HideMenu()
	{
		base.HideMenu();
	}
	
	/// <summary>
	/// Overridden empty so the back button has no effect on this screen.
	/// </summary>
	protected override void BackButton()
	{

	}

    public void OnFadeOutFinished()
    {
        HideMenu();
    }
	
}
