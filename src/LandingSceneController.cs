/*
 * Drives the boot sequence of the landing scene: it logs device information, restores saved audio
 * volumes, waits briefly for the GameSparks service, asks five static-data managers to refresh
 * from it, then preallocates memory and loads the race scene. Control runs from Start into the
 * UpdateStaticData coroutine, then BeginLoadGame, LoadNextLevel and Delay. The managers report
 * completion through IncreaseCompletionAmount, which increments a shared counter that the
 * coroutine polls each frame. Each first-time progress step is logged once, guarded by a persisted
 * user setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvneDor;
using EvneDor.MiderelTrollRace2;
using EvneDor.MiderelTrollRace2.Flourish;
using ZenveVio;
using UnityEngine.Serialization;

using ResourceManagerSystem;
using ShipRooms;
using LevelManagerNamespace;
using ReplicatorItemsManagerSystem;
using StoreManagerSystem;
using Game.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(PreAllocateComponent))]
public class LandingSceneController : MonoBehaviour
{
	/// <summary>
	/// Written only by the debug-menu path in BeginLoadGame, where it holds the megabyte count
	/// chosen there; nothing in this class reads it back.
	/// </summary>
	public const string kPrefKey_PreAllocate = "PreAllocated.Megabytes";
	public bool showDebugPreallocateMenu = false;
	
	[Header("~ Android Expansion OBB Setup~ ")]
	[Tooltip("List assets here that should be in the APK instead of the OBB. This can ensure the OBB is as small as possible. \nNOTE: No streaming assets allowed, they will stop it from building, this includes streaming audio.")]
	public UnityEngine.Object[] APKResources;
	
	[Header("-= Low-end Device Warning =-")]
	[SerializeField]
	private int m_MaxPopupDisplayCount;
	[SerializeField]
	[Tooltip("System ram won't be as big as the ram size on the spec sheet, because some is taken up with graphics memory")]
	private int m_MinimumRamRequired;
	                     
	private PreAllocateComponent m_PreAllocate;
    [SerializeField]
    private float m_WaitForGSTime;
	[SerializeField]
	private InitialLoadingScreen m_InitialLoadingScreen;

    /// <summary>
    /// Must equal the number of BeginUpdateFromGS calls in UpdateStaticData, because the coroutine
    /// waits until the counter reaches this value; with five calls, each manager must call back
    /// exactly once.
    /// </summary>
    private const int m_TotalStaicData = 5;
    private int m_CompletedStaticDataInits = 0;

    private void Awake()
	{
		m_PreAllocate = GetComponent<PreAllocateComponent>();
	}

	void Start()
	{
		Debug.LogWarning("[Submission]Setting Moonbug state to off.");
		MoonBug.State(MoonBug.eBehaviors.OFF);
		
		System.Text.StringBuilder lSysInfo = new System.Text.StringBuilder();
		lSysInfo.AppendLine("SystemInfo: ");
		lSysInfo.AppendLine(" systemMemorySize: "+ SystemInfo.systemMemorySize);
		lSysInfo.AppendLine(" systemMemorySize: "+ SystemInfo.systemMemorySize);
		lSysInfo.AppendLine(" graphicsMemorySize: "+ SystemInfo.graphicsMemorySize);
		lSysInfo.AppendLine(" graphicsDeviceVersion: "+ SystemInfo.graphicsDeviceVersion);
		lSysInfo.AppendLine(" graphicsShaderLevel: "+ SystemInfo.graphicsShaderLevel);
		lSysInfo.AppendLine(" npotSupport: "+ SystemInfo.npotSupport);
		lSysInfo.AppendLine(" graphicsDeviceType: "+ SystemInfo.graphicsDeviceType);
		lSysInfo.AppendLine(" graphicsDeviceName: "+ SystemInfo.graphicsDeviceName);
		lSysInfo.AppendLine(" graphicsDeviceVendor: "+ SystemInfo.graphicsDeviceVendor);
		lSysInfo.AppendLine(" operatingSystem: "+ SystemInfo.operatingSystem);
		lSysInfo.AppendLine(" processorCount: "+ SystemInfo.processorCount);
		lSysInfo.AppendLine(" processorType: "+ SystemInfo.processorType);
		Debug.Log(lSysInfo.ToString());
		
		Singleton<AudioControllerNew>.Instance.SetVolumesToSavedValues();
        StartCoroutine(UpdateStaticData());
    }

    private IEnumerator UpdateStaticData()
    {
        // Waits until after the current frame has been rendered, so Start returns before any boot
        // step runs.
        yield return new WaitForEndOfFrame();

        bool lBoot;
        // Each progress step is logged at most once per user: the setting is read, and only if the
        // flag reads false is the event sent and the flag saved to the cloud.
        User.Instance.GetSetting("EarlyAccess01_Boot", out lBoot);
        if (!lBoot)
        {
            ValvadorMetrics.LogEventWithParameters("Early Access_01", new Dictionary<string, string>() { { "Step_", "1: Boot" } });
            User.Instance.SetSettingCloud("EarlyAccess01_Boot", true);
        }


        m_InitialLoadingScreen.SetLoadingText(Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.ContactingServer));

        float lTimeTaken = 0;
        // Time.deltaTime is summed once per frame, so with m_WaitForGSTime at 5 and about 60
        // frames per second the loop checks availability for roughly 300 frames before giving up.
        while (lTimeTaken < m_WaitForGSTime)
        {
            if (GameSparks.Core.GS.Available)
            {
                break;
            }
            lTimeTaken += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        bool lConnect;
        User.Instance.GetSetting("EarlyAccess01_Connect", out lConnect);
        if (!lConnect)
        {
            ValvadorMetrics.LogEventWithParameters("Early Access_01", new Dictionary<string, string>() { { "Step_", "2: Connect" } });
            User.Instance.SetSettingCloud("EarlyAccess01_Connect", true);
        }
        
        m_InitialLoadingScreen.SetLoadingText(Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.DownloadingAdditional));
        // All five requests start at once and may finish in any order; each passes
        // IncreaseCompletionAmount as its completion callback.
        Singleton<LevelManager>.Instance.BeginUpdateFromGS(IncreaseCompletionAmount);
        Singleton<StoreDataManager>.Instance.BeginUpdateFromGS(IncreaseCompletionAmount);
        Singleton<ReplicatorItemsManager>.Instance.BeginUpdateFromGS(IncreaseCompletionAmount);
        Singleton<ShipRoomDataManager>.Instance.BeginUpdateFromGS(IncreaseCompletionAmount);
        Singleton<ResourceManager>.Instance.BeginUpdateFromGS(IncreaseCompletionAmount);
        
        // Polled once per frame; if any manager never invokes its callback, the boot stays here
        // and the game is never loaded.
        while(m_CompletedStaticDataInits < m_TotalStaicData)
        {            
            yield return new WaitForEndOfFrame();
        }

        BeginLoadGame();
    }

    private void BeginLoadGame()
    {
        bool loading;
        User.Instance.GetSetting("EarlyAccess01_Loading", out loading);
        if (!loading)
        {
            ValvadorMetrics.LogEventWithParameters("Early Access_01", new Dictionary<string, string>() { { "Step_", "3: Loading" } });
            User.Instance.SetSettingCloud("EarlyAccess01_Loading", true);
        }

        m_InitialLoadingScreen.SetLoadingText(Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Loading));

        // Both branches end in LoadNextLevel, but the debug path defers it until the window's
        // Close & Allocate button runs this callback.
        if (showDebugPreallocateMenu)
        {
            // show a debug menu that lets the player/developer choose the amount to pre-allocate
            m_PreAllocate.ShowDebugWindow(() => {

                Debug.Log( "Pre-allocated megabytes: " + m_PreAllocate.m_PreallocMegabytes );
                PlayerPrefs.SetInt( kPrefKey_PreAllocate, m_PreAllocate.m_PreallocMegabytes );
                LoadNextLevel();
            });
        }
        else
        {
            // pre-allocate and move on
            Debug.Log( "Pre-allocated megabytes: " + m_PreAllocate.m_PreallocMegabytes );
            // Uses the component's current m_PreallocMegabytes and forces a garbage collection
            // afterwards.
            m_PreAllocate.Preallocate( true );
            LoadNextLevel();
        }        
    }

    private void LoadNextLevel()
    {
        // The scene is loaded by build index one second after this call; raceTrackSceneIndex
        // defaults to 1.
        StartCoroutine(Delay(1.0f, () => { SceneManager.LoadScene(raceTrackSceneIndex); }));
	}

    private IEnumerator Delay(float lDelay, Action lCallback)
    {
        // A null callback ends the coroutine at once, without waiting.
        if (lCallback == null)
        {
            yield break;
        }
        yield return new WaitForSeconds(lDelay);
        lCallback();
    }

    private void IncreaseCompletionAmount()
    {
        // The counter is never reset, so the static-data wait completes once per scene instance.
        m_CompletedStaticDataInits++;
    }
    
    public int raceTrackSceneIndex = 1;
}
