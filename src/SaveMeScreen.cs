/*
 * Second-chance screen shown when a run ends. It pauses the music, resets a countdown, and on the
 * next frame decides which continue options to show: a coin or gem button priced from the continue
 * store item when a checkpoint is active, otherwise a restart button. It acts as the gems popup's
 * purchase delegate, and a cancel there restarts the countdown. Continuing by video advert or
 * purchase goes through ResumeGame, while ExitRun ends the run and fades to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;
using BrivaRo.MiniJSON;
using BrivaRo;
using EvneDor.MiderelTrollRace2.Users;
using CodeStage.AntiCheat.ObscuredTypes;
using P2T;
using ZenveVio;
using EvneDor;

public class SaveMeScreen : UISingletonScreen<SaveMeScreen>, SaveMeGemsPopup.IPurchaseDelegate
{
    protected override string m_ScreenName
    {
        get
        {
            return "SaveMeGame"; 
        }
    }

    [Header("-= General =-")]
    [SerializeField]
    private float m_SaveMeDuration = 4.0f;

    [SerializeField]
    private float m_SkipIncrement;

    [SerializeField]
    private float m_TutorialDuration = 1.0f;

    [SerializeField]
    private int m_BaseContinueCost = 10;

    private float m_saveMeTimer = 4.0f;

    [Header("-= Bottom Tiles =-")]
    [SerializeField]
    UIGrid m_BottomGrid;
    [SerializeField]
    GameObject m_GemsButton;
    [SerializeField]
    GameObject m_CoinsButton;
    [SerializeField]
    GameObject m_RestartButton;
    [SerializeField]
    GameObject m_WatchVideoButton;
    [SerializeField]
    ClippedProgressBar[] m_ProgressBars;

    [Header("-= Side Tiles =-")]
    [SerializeField]
    UIGrid m_SideGrid;
    [SerializeField]
    SaveMeTile m_TopTile;
    [SerializeField]
    SaveMeTile m_BottomTile;

    bool m_loggedAvailabilityMetric;
    bool m_saveMeActive;
    Transform m_WatchVideoButtonParent;
    /// <summary>
    /// Number of video continues used, capped by m_WatchedSaveMeVideoMax. Reset sets it back to
    /// zero.
    /// </summary>
    ObscuredInt m_WatchedSaveMeVideo = 0;
    ObscuredInt m_WatchedSaveMeVideoMax = 2;
    /// <summary>
    /// Starts at 2, and Reset sets it to 1. Each successful purchase doubles it, for example 1 to 2
    /// to 4.
    /// </summary>
    int SaveMeCount = 2;

    EvneDor.Store.Core.StoreItem m_SaveMeStoreItem;

    bool m_GemTutorial = false;
    int m_Coins = 0;
    /// <summary>
    /// Counts successful IAP continues; Reset zeroes it.
    /// </summary>
    int m_ContinueCount = 0;

    /// <summary>
    /// Only its first cost is read. If it is null, no paid continue button is shown.
    /// </summary>
    EvneDor.Store.Core.StoreItem m_ContinueStoreItem;


    public override void ShowMenu()
    {
        base.ShowMenu();

        SingletonMonoBehaviour<MusicBehaviour>.Instance.PauseMusic(true);
        //Hidden Stuff
        m_GemsButton.SetActive(false);
        m_CoinsButton.SetActive(false);
        m_RestartButton.SetActive(false);
        m_WatchVideoButton.SetActive(false);
        m_GemTutorial = false;

        m_saveMeTimer = m_SaveMeDuration;
    }

    public override void ShowMenu_InvokeNextFrame()
    {
        base.ShowMenu_InvokeNextFrame();

        // Video ad
        bool advertsEnabled = false;
        // The video button is shown only below the watch cap and when adverts are enabled.
        if (m_WatchedSaveMeVideo < m_WatchedSaveMeVideoMax && advertsEnabled)
        {
            // if the video button doesn't have a parent then reactivate it
            if (m_WatchVideoButton.transform.parent == null)
            {
                // Reattaches the button to the parent remembered when it was hidden.
                m_WatchVideoButton.transform.parent = m_WatchVideoButtonParent;
            }
            m_WatchVideoButton.SetActive(true);
        }
        else
        {
            m_WatchVideoButton.gameObject.SetActive(false);
            if (m_WatchVideoButton.transform.parent != null)
            {
                // The parent is remembered before the button is detached, so the branch above can
                // restore it.
                m_WatchVideoButtonParent = m_WatchVideoButton.transform.parent;
                m_WatchVideoButton.transform.parent = null;
            }
        }
        
        if (SingletonMonoBehaviour<PlayerController>.Instance.CheckpointActive)
        {
            if (m_ContinueStoreItem != null)
            {
                // The type of the first cost decides which button appears, and its amount is
                // written into a child label found by name.
                if (m_ContinueStoreItem.Costs[0] is EvneDor.MiderelTrollRace2.StoreItems.CoinPackage)
                {
                    Transform_FindInChildren.FindInChildren(transform, "SaveMe Coins Cost").GetComponent<UILabel>().text = ((EvneDor.MiderelTrollRace2.StoreItems.CoinPackage)m_ContinueStoreItem.Costs[0]).decryptedCoins.ToString();
                    m_CoinsButton.SetActive(true);
                }
                else if (m_ContinueStoreItem.Costs[0] is EvneDor.MiderelTrollRace2.StoreItems.GemPackage)
                {
                    Transform_FindInChildren.FindInChildren(transform, "SaveMe Gems Cost").GetComponent<UILabel>().text = ((EvneDor.MiderelTrollRace2.StoreItems.GemPackage)m_ContinueStoreItem.Costs[0]).decryptedGems.ToString();
                    m_GemsButton.SetActive(true);
                }
            }
        }
        else
        {
            m_RestartButton.SetActive(true);
        }
        // The grid is laid out now and is also flagged to lay out again.
        m_BottomGrid.Reposition();
        m_BottomGrid.repositionNow = true;

        // Start the timer!
        m_saveMeActive = true;

        // Hide all the ads on the side panel by default
        List<SaveMeTile> tiles = new List<SaveMeTile>()
        {
            m_TopTile, m_BottomTile
        };

        // Both side tiles start hidden.
        int numberToExtend = tiles.Count;
        for (int i = 0; i < tiles.Count; i++)
        {
            tiles[i].gameObject.SetActive(false);
        }

        // Make it the right size
        m_SideGrid.Reposition();
    }

    private bool SetTileAsFriendChase(SaveMeTile lTile)
    {
        return false;
    }

    private bool SetTileAsNextRank(SaveMeTile lTile)
    {
        bool isLoggedIn = SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.IsLoggedIn();
        if (isLoggedIn)
        {
            int rank = 0;
            if (rank <= 0) return false; // "-1" means we are spamming the leaderboards, and we might have already set the next uper

            return true;
        }

        return false;
    }

    private bool SetTileAsHighScore(SaveMeTile lTile)
    {
        int score = 0;
        if (score > 0)
        {
            return true;
        }

        return false;
    }

    private bool SetTileAsLogin(SaveMeTile lTile)
    {
        // The login tile applies only when MiderelFacebookMgr reports that the player is not
        // logged in.
        if (SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.IsLoggedIn())
        {
            return false;
        }

        return true;
    }

    private bool SetTileAsGoOnline(SaveMeTile lTile)
    {
        return true;
    }

    public override void HideMenu()
    {
        // The countdown is stopped before the base hide runs.
        m_saveMeActive = false;
        base.HideMenu();
    }

    public void Reset()
    {
        // Resets the per-run counters. Note that SaveMeCount goes to 1, not to its starting value
        // of 2.
        m_WatchedSaveMeVideo = 0;
        m_loggedAvailabilityMetric = false;
        SaveMeCount = 1;
        m_ContinueCount = 0;
    }

    public void Update()
    {
        if(IsScreenActive && m_saveMeActive)
        {
        }
    }

    private void ExitRun()
    {
        // Order: stop the countdown, hide the screen, end the run on the player and then the game
        // controller, then fade to black. The exit to the main menu starts only when the fade
        // completes.
        m_saveMeActive = false;
        HideMenu();

        SingletonMonoBehaviour<PlayerController>.Instance.RunEnd();
        SingletonMonoBehaviour<GameController>.Instance.RunEnd();

        SingletonMonoBehaviour<ScreenFade>.Instance.FadeScreen(true, Color.black, () =>
        {
            SingletonMonoBehaviour<GameController>.Instance.BeginExitGame(SingletonMonoBehaviour<UI>.Instance.EndGameCompleteRestartMainMenu);
        });
    }

    private void UpdateProgressBars(float lValue)
    {
        for(int i = 0; i < m_ProgressBars.Length; ++i)
        {
            if(m_ProgressBars[i].gameObject.activeInHierarchy)
            {
                m_ProgressBars[i].SetValue(lValue);
            }
        }
    }

    public void ResetTime()
    {
        // Refills the bars to 1 and sets the countdown back to its full length.
        UpdateProgressBars(1);
        m_saveMeTimer = m_SaveMeDuration;
    }

    public void SaveMeSkip()
    {
        m_saveMeTimer -= m_SkipIncrement;
    }

    public void Restart()
    {
        ResumeGame();
    }

    public void SaveMeWithCoins()
    {
    }

    public void SaveMeWithGems()
    {
    }
    
    /// <summary>
    /// Handles the result of a continue purchase.
    /// </summary>
    public void PurchaseCompleteHandler(BrivaRo.Store.IAPManager.IAPProvider.PurchaseResult lResult)
    {
        // Only a successful result resumes play and counts a continue. A failure logs the error
        // and leaves the screen as it is.
        if (lResult.Success)
        {
            ResumeGame();
            m_ContinueCount++;
        }
        else
        {
            Debug.LogError(lResult.Error);
        }
    }

    void SaveMeGemsPopup.IPurchaseDelegate.OnPurchased()
    {
        SaveMeWithGems();
    }

    void SaveMeGemsPopup.IPurchaseDelegate.OnCancelled()
    {
        // A cancelled gem purchase restarts the countdown.
        ResumeTimer();
    }

    public void ResumeTimer()
    {
        m_saveMeActive = true;
    }

    public void StoreReturnCallback()
    {
        // The time scale is forced to 1 rather than restored from a saved value.
        Time.timeScale = 1f;
        SaveMeWithGems();
    }

    public void SaveMeWithVideo()
    {
        // The watch count goes up before the advert is shown, so a failed advert still uses up one
        // watch.
        if(m_WatchedSaveMeVideo < m_WatchedSaveMeVideoMax)
        {
            HideMenu();
            m_saveMeActive = false;
            m_WatchedSaveMeVideo += 1;
            // A white fade covers the screen during the advert and is removed in the callback.
            SingletonMonoBehaviour<ScreenFade>.Instance.FadeScreen(true, Color.white, null);

            SingletonMonoBehaviour<MiderelAdverts>.Instance.DisplayAdvert(MiderelAdverts.AdSector.SAVE_ME, WatchVideoSaveMeCallback);
        }
    }

    public void SaveMeWithChinaPurchase()
    {
        // Tells the game controller to skip its pause on the next resume and stops the countdown.
        // Success is handled in _OnPurchaseSuccess.
        SingletonMonoBehaviour<GameController>.Instance.SkipPauseOnNextResume(true);
        m_saveMeActive = false;
    }
    private void _OnPurchaseFailed(EvneDor.Store.Core.StoreItem item)
    {
        Debug.Log("SaveMeScreen _OnPurcahseFailed called.");
        m_saveMeActive = true;
    }

    private void _OnPurchaseSuccess(EvneDor.Store.Core.StoreItem lStoreItem)
    {
        // A success that arrives after the screen has closed is ignored.
        if (IsScreenActive)
        {
            Debug.Log("SaveMeWithChinaPurchase");
            ResumeGame();
            SaveMeCount += SaveMeCount;
            m_saveMeActive = false;
        }
    }

    private void WatchVideoSaveMeCallback(BrivaRo.Adverts.AdvertDisplayResult lResult)
    {
        SingletonMonoBehaviour<ScreenFade>.Instance.FadeScreen(false, Color.white, null);
        if (lResult == BrivaRo.Adverts.AdvertDisplayResult.OK)
        {
            ResumeGame();
        }
        else
        {
            // When the advert fails, the screen is shown again through the singleton and the
            // countdown restarts.
            SaveMeScreen.Instance.ShowMenu();
            m_saveMeActive = true;
        }
    }

    private void ResumeGame()
    {
        HideMenu();
        // The UI screen stack is cleared after hiding, before the player resumes.
        UIScreenBase.ClearStack(false);
        SingletonMonoBehaviour<PlayerController>.Instance.SaveMeResumeGame();
        SingletonMonoBehaviour<MusicBehaviour>.Instance.PauseMusic(false);
        // Each resume counts as one revival toward missions.
        SingletonMonoBehaviour<MissionManager>.Instance.IncrementMissionScore(Mission.EObjectiveType.k_triggerRevivals, 1);
    }

    protected override void BackButton()
    {
        SaveMeSkip();
    }
}
