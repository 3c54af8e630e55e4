/*
 * Singleton notice that a cloud sync is needed; back presses are ignored, and dismissing it starts
 * a sync job that applies the downloaded data.
 */
using UnityEngine;
using EvneDor;

public class CloudSyncRequiredScreen : UISingletonScreen<CloudSyncRequiredScreen>
{
    protected override string m_ScreenName
    {
        get
        {
            return "CloudSyncRequired";
        }
    }

    protected override void BackButton()
    {
        MoonBug.Log("Ignore back button in "+ScreenName);
    }

    public void DismissedCallback()
    {
        GameController.Instance.StartCloudSync(new CloudSyncScreens.SyncApplyDownloadedDataState());
    }
}
