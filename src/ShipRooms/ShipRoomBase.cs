/*
 * Shared behaviour for ship rooms: level tracking, buying upgrades and focusing the camera on a
 * room. Initialize must run first. It loads the level data for m_ID, reads or creates the saved
 * level, clamps it to 0..MaxLevel and activates the objects for that level. A click on the upgrade
 * machine shows a popup whose confirm calls AttemptRoomUpgrade. On success, UpgradeRoom raises and
 * saves the level, locks input and plays the unlock or upgrade timeline. If no timeline is set, it
 * shows the result popup itself, and that popup's close runs PostUpgradeSuccessActions, which
 * subclasses extend and which restores input.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AdvancedInspector;
using ZenveVio;
using ZenveVio.Validation;
using Game.UI;
using UnityEngine.Playables;
using ZenveVio.UI;
using System;
using ShipRooms;
using CodeStage.AntiCheat.ObscuredTypes;

namespace ShipRooms {

/// <summary>
/// Base data for a ship room.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public abstract class ShipRoomBase : MonoBehaviour {
    /// <summary>
    /// Holds the name of a LocalisationEnum member; RoomName_ converts it for the inspector and
    /// RoomName localises it.
    /// </summary>
    [NotNull]
    [SerializeField]
    [HideInInspector]
    private string m_RoomName;
    [NotNull]
    [SerializeField]
    protected RoomID m_ID;
    [NotNull]
    [SerializeField]
    [Tooltip("Collider must be attached to this GameObject.")]
    private BoxCollider m_RoomCollider;
    [NotNull]
    [SerializeField]
    private UpgradeMachine m_UpgradeMachine;
    [NotNull]
    [SerializeField]
    private GameObject m_UpgradeNotification;
    [SerializeField]
    [Header("Camera End Position")]
    [Tooltip("Offset from where room transform is.")]
    protected Vector2 m_CameraFocusOnRoomOffset;
    [SerializeField]
    protected ObscuredFloat m_FocusOnRoomZoom;
    [SerializeField]
    private PlayableDirector m_RoomUnlockFlow;
    [SerializeField]
    private PlayableDirector m_RoomUpgradeFlow;
    
    /// <summary>
    /// Entry i holds the cost and text for going from level i to i+1, so MaxLevel equals the array
    /// length and the completion text of level n sits at index n - 1.
    /// </summary>
    private RoomLevelData[] m_LevelData;
    /// <summary>
    /// Scratch result written by the private GetRoomObjectByID callback.
    /// </summary>
    private GameObject m_ObjectReturnedByID;
    /// <summary>
    /// Settings key for the saved level, built in Initialize; e.g. ID "7" gives
    /// "Room7CurrentLevel".
    /// </summary>
    private string m_CurrentLevelKey;
    /// <summary>
    /// 0 is before the unlock (reaching 1 plays the unlock flow); MaxLevel is fully upgraded.
    /// </summary>
    protected int m_CurrentLevel;
    /// <summary>
    /// Duration of the last FocusOnRoom camera transition, reused as the wait in Bolt_FocusOnRoom.
    /// </summary>
    protected float m_FocusOnRoomTime;
    
    [Inspect]
    private LocalisationEnum RoomName_ {
        get {
            // Enum.Parse throws when the stored name is not a LocalisationEnum member.
            return (LocalisationEnum)Enum.Parse(typeof(LocalisationEnum), m_RoomName);
        }
        set {
            m_RoomName = value.ToString();
        }
    }
    
    virtual protected Vector2 CameraFocusOnRoomOffset {
        get {
            return m_CameraFocusOnRoomOffset;
        }
    }
    
    virtual protected float FocusOnRoomZoom {
        get {
            return m_FocusOnRoomZoom;
        }
    }
    
    public string RoomName {
        get {
            return LocalisationManager.Instance.GetLocalisation(m_RoomName);
        }
    }
    public RoomID ID {
        get {
            return m_ID;
        }
    }
    /// <summary>
    /// 0 before Initialize has loaded level data, or when loading found no data.
    /// </summary>
    public int MaxLevel {
        get {
            if(m_LevelData == null)
            {
                return 0;
            }
            return m_LevelData.Length;
        }
    }
    public int CurrentLevel {
        get {
            return m_CurrentLevel;
        }
    }
    /// <summary>
    /// Sums the costs of every level already bought; e.g. at level 2 with costs 10, 25 and 40 it
    /// returns 35.
    /// </summary>
    public int DoodleBeansSpentOnRoom {
        get {
            int lTotalSpent = 0;
            for(int index = 0; index < m_CurrentLevel; index++) {
                lTotalSpent += m_LevelData[index].UpgradeCost.DoodleBeanCost;
            }
            return lTotalSpent;
        }
    }
    
    /// <summary>
    /// Return a gameobject with the matching unique identifier.
    /// </summary>
    /// <param name="lObjectID">ID of requested object.</param>
    public GameObject GetRoomObjectByID(string lObjectID)
    {
        // Reset so that a result from an earlier lookup is not returned. The callback sets the
        // field on a match, so the null check below only sees matches reported before
        // UnknownReceiver returns, and when several objects match, the last one wins.
        m_ObjectReturnedByID = null;
        ZenveVio.UnknowReceiverExtension.UnknownReceiver<InRoomObject>(transform, (InRoomObject lRoomObject) => {
            GetRoomObjectByID(lRoomObject, lObjectID);
        }, false);

        if(m_ObjectReturnedByID == null)
        {
            Debug.LogError("unable to find an object with ID " + lObjectID + " in room " + m_RoomName);
            return null;
        }
        return m_ObjectReturnedByID;
    }

    private void GetRoomObjectByID(InRoomObject lRoomObject, string lObjectID)
    {
        if(lRoomObject.ObjectID == lObjectID)
        {
            m_ObjectReturnedByID = lRoomObject.gameObject;
        }
    }

    public void Initialize() {
        // Without data the method returns before the level is read or the click action is set,
        // leaving MaxLevel at 0.
        ShipRoomData lShipRoomData = ZenveVio.Singleton<ShipRoomDataManager>.Instance.GetRoomByID(m_ID);
        
        if(lShipRoomData != null) {
            m_LevelData = lShipRoomData.LevelData;
        }
        else {
            Debug.LogError("[ShipRoomBase] No data with ID.");
            return;
        }
        
        m_CurrentLevelKey = "Room" + m_ID.ID + "CurrentLevel";
        
        // An existing save is read back; a new key is registered for cloud validation as an int
        // and saved as 0.
        if(User.Instance.HasKey(m_CurrentLevelKey)) {
            User.Instance.GetSetting(m_CurrentLevelKey, out m_CurrentLevel);
        }
        else {
            //Initialise Current Level
            m_CurrentLevel = 0;
            User.Instance.AddCloudKeyValidation(new FFCloudUser.CloudPref
            {
                m_Key = m_CurrentLevelKey,
                m_DataType = typeof(int)
            });
            User.Instance.SetSettingCloud(m_CurrentLevelKey, m_CurrentLevel);
        }

        m_UpgradeMachine.ShipClickAction = ShowRoomUpgradePopup;

        // Just in case m_CurrentLevel becomes out of range.
        if(m_CurrentLevel < 0) {
            m_CurrentLevel = 0;
        }
        else if(m_CurrentLevel > MaxLevel) {
            // E.g. a saved level of 7 on a room with 5 levels is clamped to 5, which counts as
            // fully upgraded.
            m_CurrentLevel = MaxLevel;
        }

        SetActivationOfRoomObjects();
    }

    public void ZoomedInSetup() {
        m_RoomCollider.enabled = false;
        m_UpgradeNotification.SetActive(false);

        // The ready notification needs a next level, its unlock criteria passing, and enough to
        // afford it. The level check comes first, so m_LevelData is never indexed at MaxLevel.
        if(m_CurrentLevel < MaxLevel && m_LevelData[m_CurrentLevel].UpgradeCost.CheckUnlockCriteria() && m_LevelData[m_CurrentLevel].UpgradeCost.CanAfford()) {
            m_UpgradeMachine.ShowUpgradeReadyNotification();
        } else {
            m_UpgradeMachine.HideUpgradeNotification();
        }
    }
    
    /// <summary>
    /// Zoomed out, the collider takes clicks again and the room's own notification replaces the
    /// machine's, under the same three conditions as ZoomedInSetup.
    /// </summary>
    public void ZoomedOutSetup() {
        m_RoomCollider.enabled = true;
        m_UpgradeMachine.HideUpgradeNotification();

        if(m_CurrentLevel < MaxLevel && m_LevelData[m_CurrentLevel].UpgradeCost.CheckUnlockCriteria() && m_LevelData[m_CurrentLevel].UpgradeCost.CanAfford()) {
            m_UpgradeNotification.gameObject.SetActive(true);
        }
        else {
            m_UpgradeNotification.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Check if the room meets requirements to be upgraded.
    /// </summary>
    public bool ReadyToUpgrade() {
        // A maxed room has no next level to check.
        if(m_CurrentLevel < MaxLevel && m_LevelData[m_CurrentLevel].UpgradeCost.CheckUnlockCriteria()) {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Check if the room can be afforded to be upgraded.
    /// </summary>
    public bool AffordUpgrade() {
        if(m_CurrentLevel < MaxLevel && m_LevelData[m_CurrentLevel].UpgradeCost.CanAfford()) {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Run the purchase for the upgrade level.
    /// </summary>
    public void AttemptRoomUpgrade() {
        // The cost used is the one for the next level, indexed by the current level. Purchase
        // reports back through UpgradeSuccessCallback or UpgradeFailureCallback.
        m_LevelData[m_CurrentLevel].UpgradeCost.Purchase(UpgradeSuccessCallback, UpgradeFailureCallback);
    }
    
    private void UpgradeSuccessCallback() {
        UpgradeRoom();
    }

    /// <summary>
    /// A method to be overriden by derived classes to add additional functionality after a room upgrade. MUST call base.PostUpgradeSuccessActions()
    /// </summary>
    virtual protected void PostUpgradeSuccessActions() {
        // Re-enables the camera and touch input that UpgradeRoom locked, then runs the upgrade
        // machine's click callback.
        SingletonMonoBehaviour<ShipHubController>.Instance.AllowCameraMovement();
        SingletonMonoBehaviour<ShipHubController>.Instance.AllowTouchInput();
        m_UpgradeMachine.RunShipClickCallback();
    }
    
    /// <summary>
    /// Functionality for when an upgrade has failed.
    /// </summary>
    /// <param name="lFailureReason">Reason why the upgrade failed.</param>
    virtual protected void UpgradeFailureCallback(string lFailureReason) {
        // The popup gets no close action; failure happens before UpgradeRoom locks any input, so
        // nothing needs restoring.
        UpgradeResultPopup lPopup = ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Push<Game.UI.UpgradeResultPopup>();
        lPopup.InitialSetup(lFailureReason, null);
    }

    private void UpgradeRoom() {
        // Handle the logic and increment the room counter.
        m_CurrentLevel ++;
        // The new level is saved to the cloud straight after the increment, before any animation
        // plays.
        User.Instance.SetSettingCloud(m_CurrentLevelKey, m_CurrentLevel);
        
        // Update the players current beans
        User.Instance.UpdatePlayersCurrentDoodleBeans();

        // Update the valid state.
        ZoomedInSetup();

        // Prevent touch input on ship rooms.
        SingletonMonoBehaviour<ShipHubController>.Instance.PreventCameraMovement();
        SingletonMonoBehaviour<ShipHubController>.Instance.PreventTouchInput();

        // Upgrade animation triggered
        if(m_CurrentLevel == 1 && m_RoomUnlockFlow != null) {
            // Level 1 uses m_RoomUnlockFlow and later levels use m_RoomUpgradeFlow; a missing
            // timeline falls through to the branch below.
            m_RoomUnlockFlow.Play();
        } 
        else if (m_CurrentLevel > 1 && m_RoomUpgradeFlow != null) {   
            m_RoomUpgradeFlow.Play();
        }
        else {
            // If we reach here no animations have played showing room upgrade
            // We need to do the general work of upgrading a room ourselves
            // instead of playing the timeline that would have done it for us.
            if(m_CurrentLevel == 1) {
                Debug.Log("Unable to find timeline for room unlocking animation");
            } 
            else if(m_CurrentLevel > 1 ) {
                Debug.Log("Unable to find timeline for room upgrade animation");
            }
            // Activate with room with the new upgrades.
            SetActivationOfRoomObjects();
            
            // Show a popup explaining what you unlocked.
            Game.UI.UpgradeResultPopup lPopup = ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Push<Game.UI.UpgradeResultPopup>();

            // Index m_CurrentLevel - 1 is the level just completed. {0} becomes the room name and
            // {1} the new level, so "{0} reached level {1}" reads "Engine reached level 2".
            string lUpgradeSuccessText = m_LevelData[m_CurrentLevel - 1].RoomUpgradeCompleteText.Replace("{0}", RoomName).Replace("{1}", m_CurrentLevel.ToString());

            lPopup.InitialSetup(lUpgradeSuccessText, () => {
                PostUpgradeSuccessActions();
            });
        }
    }

    /// <summary>
    /// Hides the upgrade machine once the room is maxed, since no further cost exists.
    /// </summary>
    private void SetActivationOfRoomObjects() {
        ActivateRoomBeans();
        ActivateRoomObjects();

        if (m_CurrentLevel >= MaxLevel) {
            m_UpgradeMachine.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Same level rule as ActivateRoomBeans, but each active bean shows its warp instead of the
    /// bean.
    /// </summary>
    public void ActivateRoomBeanWarps() {     
        ZenveVio.UnknowReceiverExtension.UnknownReceiver<RoomBean>(transform, (RoomBean lRoomBean) => {
            SetActivationOfRoomBeanWarp(lRoomBean);
        }, true);
    }
    
    public void ActivateRoomBeans() {     
        ZenveVio.UnknowReceiverExtension.UnknownReceiver<RoomBean>(transform, (RoomBean lRoomBean) => {
            SetActivationOfRoomBean(lRoomBean);
        }, true);
    }

    public void ActivateRoomObjects() {     
        ZenveVio.UnknowReceiverExtension.UnknownReceiver<InRoomObject>(transform, SetActivationOfObject, true);

        if (m_CurrentLevel >= MaxLevel) {
            m_UpgradeMachine.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Needs m_CurrentLevel of at least 1, because it reads the completion text for the level just
    /// finished; closing the popup runs PostUpgradeSuccessActions.
    /// </summary>
    public void ShowSuccessPopup() {
        // Show a popup explaining what you unlocked.
        UpgradeResultPopup lPopup = ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Push<UpgradeResultPopup>();

        string lUpgradeSuccessText = m_LevelData[m_CurrentLevel - 1].RoomUpgradeCompleteText.Replace("{0}", RoomName).Replace("{1}", m_CurrentLevel.ToString());

        lPopup.InitialSetup(lUpgradeSuccessText, () => {
            PostUpgradeSuccessActions();
        });
    }
    
    private void SetActivationOfRoomBeanWarp(RoomBean lRoomBean) {
        // Hidden when the bean belongs to a future level, or to a past level without
        // KeepInFutureUpgrades, because && binds tighter than ||. At level 3, UnlockLevel 2 shows
        // only if kept, 3 always shows, and 4 never shows.
        if(lRoomBean.UnlockLevel < m_CurrentLevel && !lRoomBean.KeepInFutureUpgrades || lRoomBean.UnlockLevel > m_CurrentLevel) {
            lRoomBean.DeactivateObject();
        }
        else {
            lRoomBean.ActivateObject();
            lRoomBean.ShowWarp();
        }
    }
    
    private void SetActivationOfRoomBean(RoomBean lRoomBean) {
        if(lRoomBean.UnlockLevel < m_CurrentLevel && !lRoomBean.KeepInFutureUpgrades || lRoomBean.UnlockLevel > m_CurrentLevel) {
            lRoomBean.DeactivateObject();
        }
        else {
            lRoomBean.ActivateObject();
            lRoomBean.ShowBean();
        }
    }

    private void SetActivationOfObject(InRoomObject lRoomObject)
    {
        // Same visibility rule as for beans, applied to plain room objects.
        if (lRoomObject.UnlockLevel < m_CurrentLevel && !lRoomObject.KeepInFutureUpgrades || lRoomObject.UnlockLevel > m_CurrentLevel)
        {
            lRoomObject.DeactivateObject();
        }
        else
        {
            lRoomObject.ActivateObject();
        }
    }

    public void ShipClick() {
        FocusOnRoom();
    }

    private void FocusOnRoom() {
        Vector3 lStartPos = SingletonMonoBehaviour<ShipHubController>.Instance.ShipCamera.transform.position;
        // The target is the room position plus the virtual offset, at z = -FocusOnRoomZoom. The
        // duration is distance over ZoomSpeedMultiplier, e.g. 15 units at 5 gives 3 seconds.
        Vector3 lEndPos = new Vector3(transform.position.x + CameraFocusOnRoomOffset.x, transform.position.y + CameraFocusOnRoomOffset.y, -FocusOnRoomZoom);

        float lMagnitude = Vector3.Distance(lStartPos, lEndPos);
        m_FocusOnRoomTime = lMagnitude / SingletonMonoBehaviour<ShipRoomManager>.Instance.ZoomSpeedMultiplier;
        SingletonMonoBehaviour<ShipHubController>.Instance.StartCameraTransition(lStartPos, lEndPos, m_FocusOnRoomTime);
    }

    private void ShowRoomUpgradePopup()
    {
        // Shows the next level's prompt and bean cost, and confirming calls AttemptRoomUpgrade; it
        // reads m_LevelData[m_CurrentLevel], so the room must be below MaxLevel.
        RoomUpgradePopup lPopup = ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Push<RoomUpgradePopup>();
        int lBeanTotal = 0;

        // Purchase the next level
        lBeanTotal = m_LevelData[m_CurrentLevel].UpgradeCost.DoodleBeanCost;
        lPopup.InitialSetup(m_LevelData[m_CurrentLevel].RoomUpgradeText, lBeanTotal, AttemptRoomUpgrade, null);
    }

    public void Bolt_FocusOnRoom(Action lContinueFlowAction) {
        FocusOnRoom();
        // FocusOnRoom sets m_FocusOnRoomTime before this reads it, so the Bolt flow resumes when
        // the camera transition ends.
        StartCoroutine(ContinueBoltFlow(m_FocusOnRoomTime, lContinueFlowAction));
    }
    
    private IEnumerator ContinueBoltFlow(float lWaitTime, Action lContinueFlowAction) {
        yield return new WaitForSeconds(lWaitTime);
        // A null action just ends the wait.
        lContinueFlowAction?.Invoke();
    }
    
    public override string ToString() {
        // Falls back to a placeholder when no RoomID is assigned.
        return m_ID != null ? m_ID.ID : "(Missing Name)";
    }
}

}
