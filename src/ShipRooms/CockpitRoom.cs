/*
 * Drives the cockpit's intro narrative and the scanning sequence that follows upgrades past the
 * first level. The narrative runs as a slideshow. StartIntroNarrative shows screen 0 on the
 * navigation machine. Each GoToNextScreen then shows the static screen for m_TimeBetweenScreens
 * before moving the index on, and returns the machine to its navigation screen once the index
 * passes NumberOfNarritiveScreens. While m_IsInNarrativeMode is set, the camera offset and zoom
 * overrides supply the narrative values. After an upgrade to level 2 or higher, the camera moves
 * to m_CameraFollowTransform and tracks it every frame while m_ScanningSequence plays, until
 * PostScanFunctionality clears m_CameraFollowing and finishes the upgrade.
 */
using Bolt;
using Game.UI;
using System.Collections;
using System.Collections.Generic;
using ZenveVio;
using ZenveVio.UI;
using UnityEngine;
using UnityEngine.Playables;
using ShipRooms;
using CodeStage.AntiCheat.ObscuredTypes;

namespace ShipRooms {

public class CockpitRoom : ShipRoomBase {
    
    [SerializeField]
    private NavigationMachine m_NavigationMachine;
    [SerializeField]
    private GameObject m_StaticScreen;
    [SerializeField]
    private float m_TimeBetweenScreens;
    [SerializeField]
    [Tooltip("Time the auto skip will wait before trying to move to the next narrative.")]
    private float m_TimeUntilNarrativeSkip;
    [SerializeField]
    [Tooltip("Offset from where room transform is.")]
    protected Vector2 m_NarrativeCameraFocusOnRoomOffset;
    /// <summary>
    /// Camera distance in narrative mode; the base FocusOnRoom places the camera at z =
    /// -FocusOnRoomZoom, so a larger value pulls it further back.
    /// </summary>
    [SerializeField]
    protected float m_NarrativeFocusOnRoomZoom;
    [SerializeField]
    private PlayableDirector m_ScanningSequence;
    [SerializeField]
    private Transform m_CameraFollowTransform;

    /// <summary>
    /// Index of the narrative sprite now shown; SkipFirstNarrativeScreen only acts while it is
    /// still 0.
    /// </summary>
    private int m_CurrentScreenIndex;
    private bool m_IsInNarrativeMode;
    /// <summary>
    /// Keeps the per-frame camera loop in RunScanningSequence alive; only PostScanFunctionality
    /// clears it.
    /// </summary>
    private bool m_CameraFollowing;

    public bool IsInNarrativeMode {
        get {
            return m_IsInNarrativeMode;
        }
    }
    
    /// <summary>
    /// The base FocusOnRoom reads this, so the camera target depends on the mode at the moment the
    /// room is focused.
    /// </summary>
    protected override Vector2 CameraFocusOnRoomOffset {
        get {
            if(IsInNarrativeMode == false) {
                return m_CameraFocusOnRoomOffset;
            }
            else {
                return m_NarrativeCameraFocusOnRoomOffset;
            }
        }
    }
    
    protected override float FocusOnRoomZoom {
        get {
            if(IsInNarrativeMode == false) {
                return m_FocusOnRoomZoom;
            }
            else {
                return m_NarrativeFocusOnRoomZoom;
            }
        }
    }

    /// <summary>
    /// Starts outside narrative mode with the navigation screen visible; ShowStaticScreen is what
    /// switches into narrative mode.
    /// </summary>
    void Start() {
        m_StaticScreen.SetActive(false);
        m_NavigationMachine.SetNarrativeScreenToNavigation();
        m_IsInNarrativeMode = false;
    }

    /// <summary>
    /// Enters narrative mode, so later focus calls use the narrative offset and zoom, and hides the
    /// navigation machine behind the static screen.
    /// </summary>
    public void ShowStaticScreen() {
        m_IsInNarrativeMode = true;
        m_NavigationMachine.gameObject.SetActive(false);
        m_StaticScreen.SetActive(true);
    }
    
    /// <summary>
    /// Localisation is set up before the first sprite is assigned, and the auto-skip is armed for
    /// screen 0 only.
    /// </summary>
    public void StartIntroNarrative() {
        m_NavigationMachine.SetupNarrativeLocalisation();
        m_CurrentScreenIndex = 0;
        m_StaticScreen.SetActive(false);
        m_NavigationMachine.gameObject.SetActive(true);
        m_NavigationMachine.SetNarrativeScreenSprite(m_CurrentScreenIndex);
        StartCoroutine(SkipFirstNarrativeScreen());
    }
    
    /// <summary>
    /// Moves past the first screen after m_TimeUntilNarrativeSkip unless the player has already
    /// moved on (index no longer 0) or the machine is hidden during a transition, which avoids a
    /// double advance.
    /// </summary>
    private IEnumerator SkipFirstNarrativeScreen() {
        yield return new WaitForSeconds(m_TimeUntilNarrativeSkip);
        if(m_CurrentScreenIndex == 0 && m_NavigationMachine.gameObject.activeSelf) {
            GoToNextScreen();
        }
    }
    
    /// <summary>
    /// The index does not change until StartNextScreen finishes waiting; each call starts its own
    /// StartNextScreen, and each of those increments the index once.
    /// </summary>
    public void GoToNextScreen() {
        m_NavigationMachine.gameObject.SetActive(false);
        m_StaticScreen.SetActive(true);
        StartCoroutine(StartNextScreen());
    }
    
    private IEnumerator StartNextScreen() {
        yield return new WaitForSeconds(m_TimeBetweenScreens);
        m_StaticScreen.SetActive(false);
        m_NavigationMachine.gameObject.SetActive(true);
        
        // Example: with 3 narrative screens, the index goes 0 to 1 to 2 and shows each sprite;
        // reaching 3 switches back to navigation and leaves narrative mode.
        m_CurrentScreenIndex++;
        if(m_CurrentScreenIndex < m_NavigationMachine.NumberOfNarritiveScreens) {
            m_NavigationMachine.SetNarrativeScreenSprite(m_CurrentScreenIndex);
        }
        else {
            m_NavigationMachine.SetNarrativeScreenToNavigation();
            m_IsInNarrativeMode = false;
        }
    }

    /// <summary>
    /// Level 1 is the unlock and goes straight to the base actions. Higher levels run the scanning
    /// sequence, and the base actions wait for PostScanFunctionality.
    /// </summary>
    protected override void PostUpgradeSuccessActions() {
        if(CurrentLevel > 1) {
            if(m_CameraFollowTransform != null) {
                StartCoroutine(RunScanningSequence());
            }
            else {
                // With no follow target the timeline plays with the camera held still, and input
                // stays locked until PostScanFunctionality.
                Debug.LogError("[CockpitRoom] m_CameraFollowTransform is null. Continuing sequence without camera movement.");
                SingletonMonoBehaviour<ShipHubController>.Instance.PreventCameraMovement();
                SingletonMonoBehaviour<ShipHubController>.Instance.PreventTouchInput();
                m_ScanningSequence.Play();
            }
        }
        else {
            base.PostUpgradeSuccessActions();
        }
    }

    protected override void UpgradeFailureCallback(string lFailureReason) {
        base.UpgradeFailureCallback(lFailureReason);
    }
    
    private IEnumerator RunScanningSequence() {
        Vector3 lShipCameraPos = SingletonMonoBehaviour<ShipHubController>.Instance.ShipCamera.transform.position;
        Vector3 lAnimationCameraStartPos = new Vector3(m_CameraFollowTransform.position.x, m_CameraFollowTransform.position.y, m_CameraFollowTransform.position.z);
        float lMagnitude = Vector3.Distance(lShipCameraPos, lAnimationCameraStartPos);

        // Travel time is distance divided by ZoomSpeedMultiplier, as in FocusOnRoom; e.g. 20 units
        // at a multiplier of 10 takes 2 seconds, and the scan only starts after that wait.
        float lAnimationCameraTransitionTime = lMagnitude / SingletonMonoBehaviour<ShipRoomManager>.Instance.ZoomSpeedMultiplier;
        SingletonMonoBehaviour<ShipHubController>.Instance.StartCameraTransition(lShipCameraPos, lAnimationCameraStartPos, lAnimationCameraTransitionTime);

        yield return new WaitForSeconds(lAnimationCameraTransitionTime);

        // Input is locked only once the camera has arrived, and then the timeline starts.
        SingletonMonoBehaviour<ShipHubController>.Instance.PreventCameraMovement();
        SingletonMonoBehaviour<ShipHubController>.Instance.PreventTouchInput();
        SingletonMonoBehaviour<GameController>.Instance.PreventShipHUDInput();
        m_CameraFollowing = true;
        m_ScanningSequence.Play();

        // Copies the follow transform's position into the camera every frame, so the camera tracks
        // wherever the timeline moves it.
        while(m_CameraFollowing) {
            Vector3 lCamersDestination = new Vector3(m_CameraFollowTransform.position.x, m_CameraFollowTransform.position.y, m_CameraFollowTransform.position.z);
            SingletonMonoBehaviour<ShipHubController>.Instance.SetCameraPosition(lCamersDestination);
            yield return null;
        }
    }

    /// <summary>
    /// Reopens the camera, touch and HUD input locked for the scan, then runs the base post-upgrade
    /// actions that the level-2-and-up path held back.
    /// </summary>
    public void PostScanFunctionality() {
        m_CameraFollowing = false;
        StopCoroutine(RunScanningSequence());
        SingletonMonoBehaviour<ShipHubController>.Instance.AllowCameraMovement();
        SingletonMonoBehaviour<ShipHubController>.Instance.AllowTouchInput();
        SingletonMonoBehaviour<GameController>.Instance.AllowShipHUDInput();
        base.PostUpgradeSuccessActions();
    }
}

}
