/*
 * Pause screen that hides gameplay panels, pauses through the UI instance and changes the sleep
 * timeout on show, and reverses these on resume. Restart and quit each go through a yes/no
 * confirmation whose yes action lives on the UI instance. While the screen is active and on top,
 * Update keeps the restart button visible only when no cloud action is pending.
 */
using UnityEngine;




using ZenveVio;

public class PauseMenu : UISingletonScreen<PauseMenu>
{
	[SerializeField]
	private GameObject m_LayoutRootDefault;
	
	[SerializeField]
	private GameObject m_RestartButton;

    [SerializeField]
    private GameObject m_TutorialRoot;
	
	private int m_SleepTimeoutPrevious;
	
	protected override string m_ScreenName
	{
		get { return "PauseInternal"; }
	}
	
	public override void ShowMenu()
	{
		// Resume and Crack panels are always hidden; HUDEndless is hidden only in level gameplay,
		// matching the state check that re-shows it in PauseMenuBackCallback.
		DisplayPanel("Resume", false);
		DisplayPanel("Crack", false);
		SingletonMonoBehaviour<ScreenFade>.Instance.ResetAll();

		if (SingletonMonoBehaviour<GameController>.Instance.state == GameController.State.LevelGameplay)
		{
			DisplayPanel("HUDEndless", false);
		}

	    // Tutorial root is hidden while paused and set active again by HideMenu, whatever its
	    // state was before.
	    m_TutorialRoot.SetActive(false);

        UiInstance.Pause();
		
		SingletonMonoBehaviour<GameController>.Instance.SetSleepTimeout(true);
		
		base.ShowMenu();
	}

    public override void ShowMenu_InvokeNextFrame()
    {
        base.ShowMenu_InvokeNextFrame();
    }
	
	public override void HideMenu()
	{
		SingletonMonoBehaviour<GameController>.Instance.SetSleepTimeout(false);

		m_TutorialRoot.SetActive(true);
		
		base.HideMenu();
	}
	
	/// <summary>
	/// The back button resumes play exactly as the on-screen resume does.
	/// </summary>
	protected override void BackButton()
	{
		PauseMenuBackCallback();
	}
	
	public void PauseMenuBackCallback()
	{
		Debug.Log("[AdvertTest] Pause menu Exit");
		HideMenu();

		if (SingletonMonoBehaviour<GameController>.Instance.state == GameController.State.LevelGameplay)
		{
			DisplayPanel("HUDEndless", true);
		}
		
		UiInstance.Unpause(true);
	}
    
    public void PauseMenuRestartCallback()
    {
        UISingletonScreen<Message>.Instance.DisplayYesNoMessage(
            Singleton<LocalisationManager>.Instance.GetLocalisation("Restart"),
            Singleton<LocalisationManager>.Instance.GetLocalisation("RestartMessage"),
            UiInstance.PauseMenuRestartYesCallback, null, null);
    }
    
	public void PauseMenuExitCallback()
	{
        // Declining the quit clears all toasts; declining a restart does nothing.
        UISingletonScreen<Message>.Instance.DisplayYesNoMessage(
            Singleton<LocalisationManager>.Instance.GetLocalisation("Quit"),
            Singleton<LocalisationManager>.Instance.GetLocalisation("QuitMessage"),
            UiInstance.PauseMenuExitYesCallback,
            () => SingletonMonoBehaviour<ToastManager>.Instance.ClearAllToasts(),
            null);
	}
	
	public void PauseMenuSettingsCallback()
	{
		UISingletonScreen<SettingsScreen>.Instance.ShowMenu();
	}
	
	public void Update()
	{
		if(!IsScreenActive)
		{
			return;
		}
		if(UIScreenBase.TopScreen != this)
		{
			return;
		}
		bool active = (SingletonMonoBehaviour<User>.Instance.CloudActionRequired == FFCloudUser.eCloudActionRequired.None);
		// SetActive is called only when the wanted state differs from the current one.
		if(active != m_RestartButton.activeSelf)
		{
			m_RestartButton.SetActive(active);
		}
	}
}
