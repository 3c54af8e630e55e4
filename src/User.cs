using System;
using UnityEngine;
using EvneDor;
using LevelManagerNamespace;
using ShipRooms;

/// <summary>
/// The player's saved settings (see FFCloudUser), with the game's own readings of them: owned
/// items, best score and the doodle beans left to spend, and the screens that settle a cloud
/// action.
/// </summary>
public class User : FFCloudUser
{
    private int m_PlayersCurrentDoodleBeans;

    /// <summary>
    /// Whether the screen for the waiting cloud action is up, so it is shown once.
    /// </summary>
    private bool m_CloudActionScreenShown;

    #region Game Data

    /// <summary>
    /// Whether the item's ID is in the comma-separated "OwnedItems" setting.
    /// </summary>
    public bool CheckPurchase(int lItemId)
    {
        string lOwnedItems;
        if (!GetSetting("OwnedItems", out lOwnedItems) || string.IsNullOrEmpty(lOwnedItems))
        {
            return false;
        }

        return Array.IndexOf(lOwnedItems.Split(','), lItemId.ToString()) >= 0;
    }

    public int BestScore
    {
        get
        {
            int lBestScore;
            GetSetting("BestScore", out lBestScore);
            return lBestScore;
        }
    }

    /// <summary>
    /// The beans collected in levels less the beans spent on room upgrades, as of the last
    /// UpdatePlayersCurrentDoodleBeans.
    /// </summary>
    public int PlayersCurrentDoodleBeans
    {
        get
        {
            return m_PlayersCurrentDoodleBeans;
        }
    }

    public void UpdatePlayersCurrentDoodleBeans()
    {
        int lDoodleBeansSpent = 0;
        if (SingletonMonoBehaviour<ShipRoomManager>.Instance != null)
        {
            SingletonMonoBehaviour<ShipRoomManager>.Instance.UpdateDoodleBeansSpent();
            lDoodleBeansSpent = SingletonMonoBehaviour<ShipRoomManager>.Instance.DoodleBeansSpent;
        }

        m_PlayersCurrentDoodleBeans = ZenveVio.Singleton<LevelManager>.Instance.PlayersDoodleBeans - lDoodleBeansSpent;
    }

    #endregion

    #region Cloud Actions

    /// <summary>
    /// Shows the screen that settles the waiting cloud action, once: the sync screen applies
    /// downloaded data, the conflict screen lets the player pick a document, and the update
    /// screen (at most once in its interval) tells the player a newer game wrote the cloud data.
    /// </summary>
    public void HandleCloudAction()
    {
        if (m_CloudActionRequired == eCloudActionRequired.None || m_CloudActionScreenShown)
        {
            return;
        }

        switch (m_CloudActionRequired)
        {
            case eCloudActionRequired.SyncRequired:
            {
                m_CloudActionScreenShown = true;
                UISingletonScreen<CloudSyncRequiredScreen>.Instance.ShowMenu();
                break;
            }

            case eCloudActionRequired.Conflict:
            {
                m_CloudActionScreenShown = true;
                CloudConflictScreen lConflictScreen = UISingletonScreen<CloudConflictScreen>.Instance;
                lConflictScreen.Initialise(m_ConflictLocal, m_ConflictRemote, AcceptConflictState);
                lConflictScreen.ShowMenu();
                break;
            }

            case eCloudActionRequired.ClientUpdateRequired:
            {
                CloudClientUpdateRequiredScreen lUpdateScreen = UISingletonScreen<CloudClientUpdateRequiredScreen>.Instance;
                if (lUpdateScreen.HasShownRecently())
                {
                    SetCloudActionRequired(eCloudActionRequired.None);
                    break;
                }

                m_CloudActionScreenShown = true;
                lUpdateScreen.OnScreenDismissed += OnClientUpdateScreenDismissed;
                lUpdateScreen.ShowMenu();
                break;
            }
        }
    }

    /// <summary>
    /// Wipes the local data and signs in with another Facebook account, taking that account's
    /// cloud data; lOnComplete hears the error, or null.
    /// </summary>
    public void BeginSwitchFacebookAccount(FacebookLoginManager lFacebookLoginManager, Action lContinueWithFacebookLoginAction, Action<FuzzNetError> lOnComplete)
    {
        SwitchFacebookAccountOperation lOperation = new SwitchFacebookAccountOperation(lFacebookLoginManager, lContinueWithFacebookLoginAction, OnCloudDataRequiresUpgrade, OnCloudServerError, lOnComplete);
        lOperation.Start();

        ResetCloudData();
    }

    protected override void SetCloudActionRequired(eCloudActionRequired lAction)
    {
        base.SetCloudActionRequired(lAction);

        if (lAction == eCloudActionRequired.None)
        {
            m_CloudActionScreenShown = false;
        }
    }

    /// <summary>
    /// The local data stands until the next synchronisation asks again.
    /// </summary>
    private void OnClientUpdateScreenDismissed()
    {
        UISingletonScreen<CloudClientUpdateRequiredScreen>.Instance.OnScreenDismissed -= OnClientUpdateScreenDismissed;
        SetCloudActionRequired(eCloudActionRequired.None);
    }

    #endregion
}
