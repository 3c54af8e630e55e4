using UnityEngine;
using System.Collections.Generic;
using EvneDor;
using EvneDor.CloudDocument.CloudDocumentManager;
using EvneDor.CloudDocument.Core;
using EvneDor.Facebook.SignIn;

/// <summary>
/// Switches the signed-in social account by wiping local state, logging in again and pulling the
/// new account's cloud save. Each instance is meant for one run of Start.
/// </summary>
public class SwitchFacebookAccountOperation
{
    private FacebookLoginManager m_FacebookLoginMgr;
    private System.Action m_ContinueWithFacebookLoginAction;
    private CloudDocumentManager m_CloudDocumentMgr;
    private CloudDocumentManager.SynchronisationDataRequiresUpgradeDelegate m_DataRequiresUpgradeDelegate;
    private CloudDocumentManager.SynchronisationErrorDelegate m_ServerErrorDelegate;

    private int m_FailiureCount;
    private System.Action<FuzzNetError> m_OnComplete;

    public SwitchFacebookAccountOperation(FacebookLoginManager lFacebookLoginMgr, System.Action lFacebookLoginAction, CloudDocumentManager.SynchronisationDataRequiresUpgradeDelegate lDataRequiresUpgradeDelegate, CloudDocumentManager.SynchronisationErrorDelegate lServerErrorDelegate, System.Action<FuzzNetError> lOnComplete)
    {
        m_FacebookLoginMgr = lFacebookLoginMgr;
        m_ContinueWithFacebookLoginAction = lFacebookLoginAction;

        m_DataRequiresUpgradeDelegate = lDataRequiresUpgradeDelegate;
        m_ServerErrorDelegate = lServerErrorDelegate;

        m_OnComplete = lOnComplete;
    }

    /// <summary>
    /// Order matters here. The cloud manager is torn down before prefs are cleared, so nothing is
    /// written back under the old account after the wipe.
    /// </summary>
    public void Start()
    {
        Debug.Log("[User] Clearing player prefs and finishing facebook login.");

        // First deinitialise the cloud manager.  We leave the offline manager in place because we use it 
        // for the download of the user's old data.
        SingletonMonoBehaviour<User>.Instance.DeinitialiseCloud();

        // Now delete the local data.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();

        // Now request a facebook login. 
        m_FacebookLoginMgr.FacebookLoginComplete += OnFacebookLoginComplete;
        m_ContinueWithFacebookLoginAction.Invoke();
    }

    private void OnFacebookLoginComplete(ConnectFacebook request)
    {
        m_FacebookLoginMgr.FacebookLoginComplete -= OnFacebookLoginComplete;

        // Normally I wouldn't recreate the document manager within an operation, but in this case it's unavoidable.
        m_CloudDocumentMgr = SingletonMonoBehaviour<User>.Instance.CreateCloudDocumentManager();

        if (request.fuzznetError == null)
        {
            Debug.Log("[User] Facebook login complete");

            // Synchronise new facebook account for devices that use the same account already.
            m_CloudDocumentMgr.OnConflictOccurred += OnConflict;
            m_CloudDocumentMgr.OnDataRequiresUpgrade += OnDataRequiresUpgrade;
            m_CloudDocumentMgr.OnSynchronisationComplete += OnSyncComplete;
            m_CloudDocumentMgr.OnSynchronisationError += OnSyncError;

            m_CloudDocumentMgr.Synchronise();

            // This is reset after Synchronise is started and is never read in the shown code.
            m_FailiureCount = 0;
        }
        else
        {
            Debug.Log("[User] Facebook login error:" + request.fuzznetError.message);

            FinaliseCloudManager();

            // The login error is passed on, and the sync error delegate is not called for it.
            m_OnComplete(request.fuzznetError);
        }
    }

    /// <summary>
    /// This runs whether or not hasChanges is set; any completed sync counts as a successful
    /// switch.
    /// </summary>
    private void OnSyncComplete(bool hasChanges)
    {
        Debug.Log("[User] Account switch completed successfully");

        FinaliseCloudManager();

        m_OnComplete(null);
    }

    private void OnDataRequiresUpgrade(int savedVersion, Dictionary<string, object> content, System.Action<Dictionary<string, object>> storeUpgradedDocument)
    {
        m_DataRequiresUpgradeDelegate(savedVersion, content, storeUpgradedDocument);
    }

    private void OnConflict(CloudDocument local, CloudDocument remote, System.Action<CloudDocument> acceptState)
    {
        // This should never happen because the user is always created with a blank (version zero) document.
        // Therefore the cloud must have the first version of the save OR the user has already saved locally
        // and therefore any existing cloud document should be version 1 or greater.
        Debug.LogError("WARNING: ResetDataOperation did not expect a conflict since starting with a blank CloudDocument. Automatically accepting remote.");
        // The remote state is taken, so the newly signed-in account's cloud copy wins over the
        // blank local document.
        acceptState(remote);
    }

    private void OnSyncError(FuzzNetError error)
    {
        Debug.Log("[User] Account switch Failed with sync error:" + error.message);

        FinaliseCloudManager();

        // The server error delegate is called before the completion callback, so callers see the
        // error first and the final result second.
        m_ServerErrorDelegate(error);
        m_OnComplete(error);
    }

    /// <summary>
    /// Unsubscribing first means a late sync event cannot reach this operation after the manager
    /// has been handed back to User.
    /// </summary>
    private void FinaliseCloudManager()
    {
        m_CloudDocumentMgr.OnConflictOccurred -= OnConflict;
        m_CloudDocumentMgr.OnDataRequiresUpgrade -= OnDataRequiresUpgrade;
        m_CloudDocumentMgr.OnSynchronisationComplete -= OnSyncComplete;
        m_CloudDocumentMgr.OnSynchronisationError -= OnSyncError;

        // Create a new cloud manager with the user's new id, starting from version 0, and no stored values.
        SingletonMonoBehaviour<User>.Instance.InitialiseCloud(m_CloudDocumentMgr);
        // The manager is cleared after handoff; calling this a second time would throw on the null
        // field.
        m_CloudDocumentMgr = null;


        // Once we're done, finish ACCEPTING the data that has been downloaded.
        SingletonMonoBehaviour<User>.Instance.ApplyDownloadedData();
    }
}
