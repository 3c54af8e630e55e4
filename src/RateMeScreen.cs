using UnityEngine;

public class RateMeScreen : UISingletonScreen<RateMeScreen>,  MessageScreens.IMessage
{
    private GameController.backButtonDelegate m_prevBackCallback;

    public float m_FocalScale;
    public float m_FocalRotation;

    [Header("-RateThisApp-")]
    public string m_RatingAppleAppStoreURL = string.Empty;
    public string m_RatingGooglePlayURL = string.Empty;
    public string m_RatingAmazonAppStoreURL = string.Empty;
    public string m_RatingWindowsPhoneAppStoreURL = string.Empty;
    public string m_RatingWindowsAppStoreURL = string.Empty;

    public Vector2 m_FocalPosition = Vector2.zero;

    protected override string m_ScreenName 
	{ 
		get 
		{ 
			return "RateThisApp"; 
		}
	}

    public void OpenAppStoreURL()
    {
        // Every platform's prompt opens the Google Play URL; the other store fields are never read
        // here.
        Application.OpenURL(m_RatingGooglePlayURL);
    }

    public void RateYesCallback()
    {
        OpenAppStoreURL();
        //
        // hide the window after giving a brief delay - UI will freeze until the open app store begins, unless we add a delay
        this.InvokeFrameFF("WaitClose", 1);
    }
    /// <summary>
    /// Runs a frame after the store URL opens, so the store launch comes before the hide and the
    /// rated flag.
    /// </summary>
    public void WaitClose()
    {
        HideMenu();
        RateThisApp.UserHasRated();
    }

    public void RateNoCallback()
    {
        HideMenu();
        // Declining also marks the user as rated, so the prompt stops coming back.
        RateThisApp.UserHasRated();//it's a bit silly to treat this one as a proper user rating, but we do need to prevent the screen from coming up - or we'll just get stuck looping
    }

    /// <summary>
    /// Only hides, and nothing is recorded, so the prompt can be shown again later.
    /// </summary>
    public void RateLaterCallback()
    {
        HideMenu();
    }

    //
    // IMessage interface implementation
    //
    public void MessageSetup(MessageScreens.MessageManager.MessageData pMsg)
    {

    }

    /// <summary>
    /// Always ready, so the message manager can show this prompt whenever it is queued.
    /// </summary>
    public bool ReadyToDisplayMessage()
    {
        return true;
    }

    public void OnMessageManagerWillShow()
    {
    }

    public void OnTestMessage(out object pMessageData)
    {
        pMessageData = null;
    }
}
