/*
 * Singleton screen telling the player that a client update is required. Its update button opens
 * the store link through the rate screen. Every hide records the current UTC time and raises a
 * dismissal event, and callers can use HasShownRecently to limit how often it comes back.
 */
using UnityEngine;
using EvneDor;

public class CloudClientUpdateRequiredScreen : UISingletonScreen<CloudClientUpdateRequiredScreen>
{
    [SerializeField]
    protected float m_MinutesFrequencyToShow;

    private long m_LastTimeShownUTC;

    public event System.Action OnScreenDismissed;

    //
    // -- Screen Functions --------------------------
    //

    protected override string m_ScreenName
    {
        get
        {
            return "CloudClientUpdateRequired";
        }
    }

    public void Update_Callback()
    {
        UISingletonScreen<RateMeScreen>.Instance.OpenAppStoreURL();

        HideMenu();
    }

    public bool HasShownRecently()
    {
        // The difference is taken as an absolute value, so a stored time in the future also
        // counts; with a 30-minute setting, a screen shown 10 minutes ago gives true.
        return Mathf.Abs((float)(FuzzNetTime.UtcNow-FuzzNetTime.EpochToDateTime(m_LastTimeShownUTC, true)).TotalMinutes) < m_MinutesFrequencyToShow;
    }

    public override void HideMenu()
    {
        base.HideMenu();
        m_LastTimeShownUTC = FuzzNetTime.DateTimeToEpoch(FuzzNetTime.UtcNow, false);

        if(OnScreenDismissed != null)
        {
            OnScreenDismissed();
        }
    }
}
