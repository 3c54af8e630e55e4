/*
 * Base for a popup asking the player to log in to Facebook. It fills a grid with the configured
 * rewards on show and destroys the grid's children on hide. Through the message interface, it is
 * ready to display only while no Facebook account is associated. Login starts the login, and a
 * successful callback only sets a flag. Update then closes the screen on a later frame while this
 * screen is topmost.
 */
using System.Diagnostics;
using MessageScreens;
using UnityEngine;
using Debug = UnityEngine.Debug;

public abstract class FacebookUpsellBase<T> : UISingletonScreen<T>, MessageScreens.IMessage where T : class
{

    [SerializeField]
    private bool m_HideOnLogin;

    [SerializeField]
    private GameObject m_Grid;

    /// <summary>
    /// Set by the login success callback and consumed by Update.
    /// </summary>
    private bool m_PendingClose;

    public override void ShowMenu()
    {
        // Cleared on each showing so a success flagged earlier cannot close this showing.
        m_PendingClose = false;
        UISingletonScreen<FacebookReward>.Instance.PopulateGrid(m_Grid,
            SingletonMonoBehaviour<HTR2GlobalConfig>.Instance.FacebookRewards(), null, "");
        base.ShowMenu();
        
        if (SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.HasFBLoggedInEver)
        {
            Debug.LogError("[FacebookUpsell] Showing upsell popup but the player has already logged in before!");
        }
        // If a session is already logged in, the popup hides right after being shown.
        if (SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.IsLoggedIn())
        {
            Debug.LogError("[FacebookUpsell] Immediately hiding facebook upsell as we're already logged in.");
            HideMenu();
        }
        
    }
    
    public override void HideMenu()
    {
        base.HideMenu();
        if (m_Grid != null)
        {
            Generic.DestroyChildren(m_Grid);
        }
    }

    public void Update()
    {
        // Cloud actions and the deferred close run only while this screen is on top.
        if (UIScreenBase.TopScreen != this)
        {
            return;
        }
        SingletonMonoBehaviour<User>.Instance.HandleCloudAction();
        if (UIScreenBase.TopScreen == this && m_PendingClose)
        {
            HideMenu();
        }
    }

    public virtual void Login()
    {
        // With m_HideOnLogin set, the popup hides before login begins; the success callback still
        // flags a close only if the screen is active then.
        if (m_HideOnLogin)
        {
            HideMenu();
        }
        
        SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.BeginFacebookLogin(
            lSuccess =>
            {
                if (lSuccess && IsScreenActive)
                {
                    m_PendingClose = true;
                }
            },
            () =>
            {
            }
            );
    }

    public void MessageSetup(MessageManager.MessageData pMsg)
    {
    }

    #region IMessage implementation

    public void OnTestMessage(out object pMessageData)
    {
        if (SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.HasFacebookAccount())
        {
            Debug.LogWarning("FacebookUpsell won't show as they already have a facebook account associated");
        }
        // No message data is produced, whether or not an account exists.
        pMessageData = null;
    }

    public bool ReadyToDisplayMessage()
    {
        return !SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.HasFacebookAccount();
    }

    public void OnMessageManagerWillShow()
    {
    }

    #endregion
}
