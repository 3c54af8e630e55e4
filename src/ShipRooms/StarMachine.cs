/*
 * Shows the player's progress toward the next locked sector as a single lit star among
 * m_StaticStars, and runs the sector unlock sequence when clicked. Progress is the stars earned
 * beyond the last unlocked sector's requirement, divided by the gap to the next sector's
 * requirement and clamped to 0–1. Start computes it; PlayStarCollectAnim updates it while playing
 * a pooled counting animation. A click that finds the first pending sector still locked unlocks
 * every pending sector, moves the camera, locks input and plays a timeline with the camera
 * following each frame. FadeInCallback then ends the follow, restores input and opens the
 * navigation HUD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ShipRooms
{
    public class StarMachine : InRoomObject
    {
        [SerializeField]
        private GameObject m_StarCounterSequencePrefab;
        [SerializeField]
        private Transform m_StarCounterAnimParent;
        [SerializeField]
        private GameObject m_NotificationEffect;

        [SerializeField]
        private float m_TimeBetweenStars;
        public float TimeBetweenStars { get { return m_TimeBetweenStars; } }

        [SerializeField]
        private GameObject[] m_StaticStars;

        [SerializeField]
        private Transform m_CameraFollowTransform;
        [SerializeField]
        private float m_AnimationCameraZoom;

        [SerializeField]
        private UnityEngine.Playables.PlayableDirector m_SectorUnlockFlow;

        /// <summary>
        /// Number of counting animations created up front in Start; PlayStarCollectAnim adds more
        /// when all of them are busy.
        /// </summary>
        private const int m_InitialStarAnimsCount = 5;

        /// <summary>
        /// Computed in StartSequence and reused as the wait time in PerformEngineCreatureSequence,
        /// so StartSequence must set it first.
        /// </summary>
        private float m_AnimationCameraTransitionTime;

        private List<Animation> m_StarCounterAnimObjects = new List<Animation>();

        /// <summary>
        /// Keeps the CameraFollow loop running; FadeInCallback clears it.
        /// </summary>
        private bool m_CameraFollowing;

        /// <summary>
        /// Both counts are relative to the last unlocked sector's star requirement, not lifetime
        /// totals.
        /// </summary>
        private float m_PlayersStars;
        private float m_NextSectorStars;

        private System.Action m_PostAnimationCallback;
        public System.Action PostAnimationCallback { set { m_PostAnimationCallback = value; } }

        //--------------------------------------------------------------------------------------//

        void Start()
        {
            // Copy setup into star counting prefabs
            for (int i = 0; i < m_InitialStarAnimsCount; i++)
            {
                var lObject = GameObject.Instantiate(m_StarCounterSequencePrefab, m_StarCounterAnimParent);
                lObject.transform.localPosition = Vector3.zero;
                // The pool holds the first Animation found in each instance's children.
                m_StarCounterAnimObjects.Add(lObject.GetComponentInChildren<Animation>());
            }

            var lLastSectorsStars = GetLastSectorsStars();

            float lPlayerStars;
            int lStarsCollectedSinceShip;
            // If there are stars collected since ship was opened then subtract them from the current stars total
            // because they can be replayed via the animation flow
            if (SingletonMonoBehaviour<User>.Instance.GetSetting( "StarsCollectedSinceShip", out lStarsCollectedSinceShip))
            {
                // With 30 stars collected, 20 needed by the last unlocked sector and 4 stored
                // since the ship opened, this gives 30 - 20 - 4 = 6.
                lPlayerStars = (SingletonMonoBehaviour<GameController>.Instance.PlayersStarsCollected - lLastSectorsStars) - lStarsCollectedSinceShip;
    
            }
            else
            {
                lPlayerStars = SingletonMonoBehaviour<GameController>.Instance.PlayersStarsCollected - lLastSectorsStars;
            }

            // If the next locked sector needs 40, the span is 40 - 20 = 20, so Start shows 6 / 20
            // = 0.3 progress.
            var lNextSectorStars = GetNextSectorsStars() - lLastSectorsStars;

            m_PlayersStars = lPlayerStars;
            m_NextSectorStars = lNextSectorStars;

            SetupStarMachine();
        }

        //--------------------------------------------------------------------------------------//

        public void SetupStarMachine()
        {
            // Clamp state value between 0 and 1
            float lMealState = Mathf.Clamp01((m_PlayersStars / m_NextSectorStars));

            // Scales progress onto star indices: with 5 stars and progress 0.6 this gives 2.4.
            float lMaxStarPos = (m_StaticStars.Length - 1) * lMealState;
            for (int i = 0; i < m_StaticStars.Length; i++)
            {
                // Zero progress, or an array with a single star, lights no star at all.
                if (lMaxStarPos == 0)
                {
                    m_StaticStars[i].SetActive(false);
                }
                else
                {
                    // Only the star at index floor(lMaxStarPos) passes this test: for 2.4 that is
                    // star 2, and at full progress it is the last star.
                    if ((i <= lMaxStarPos) && ((i + 1 > lMaxStarPos) || (i == m_StaticStars.Length - 1)))
                    {
                        m_StaticStars[i].SetActive(true);
                    }
                    else
                    {
                        m_StaticStars[i].SetActive(false);
                    }
                }
            }

            // The notification effect shows once the player has enough stars for the next sector.
            if (lMealState >= 1.0f)
            {
                m_NotificationEffect.SetActive(true);
            }
            else
            {
                m_NotificationEffect.SetActive(false);
            }
        }

        //--------------------------------------------------------------------------------------//

        public void PlayStarCollectAnim(float lPlayerStars, float lNextSectorStars)
        {
            // Play star collection animation
            Animation lAnimObject = null;
            // Reuses the first pooled animation that is not playing; the pool only grows and is
            // never trimmed.
            for (int i = 0; i < m_StarCounterAnimObjects.Count; i++)
            {
                Animation lAnimKid = m_StarCounterAnimObjects[i];
                if (!lAnimKid.isPlaying)
                {
                    lAnimObject = lAnimKid;
                    break;
                }
            }
            if (lAnimObject == null)
            {
                // Instantiate another star collection animation if rapid collection means there are currently no usuable ones
                var lObject = GameObject.Instantiate(m_StarCounterSequencePrefab, m_StarCounterAnimParent);
                lObject.transform.localPosition = Vector3.zero;
                m_StarCounterAnimObjects.Add(lObject.GetComponentInChildren<Animation>());
                lAnimObject = m_StarCounterAnimObjects[m_StarCounterAnimObjects.Count -1];
            }
            lAnimObject.Play();

            // Replaces the stored counts and redraws the static stars from them.
            m_PlayersStars = lPlayerStars;
            m_NextSectorStars = lNextSectorStars;
            SetupStarMachine();
        }

        //--------------------------------------------------------------------------------------//

        private int GetNextSectorsStars()
        {
            var lLockedSector = ZenveVio.Singleton<LevelManagerNamespace.LevelManager>.Instance.NextLockedSector;
            // With no locked sector left, the target becomes the level manager's total star count.
            return (lLockedSector == null) ? ZenveVio.Singleton<LevelManagerNamespace.LevelManager>.Instance.StarsTotal : lLockedSector.StarsToUnlockSector;
        }

        //--------------------------------------------------------------------------------------//

        private int GetLastSectorsStars()
        {
            var lLockedSector = ZenveVio.Singleton<LevelManagerNamespace.LevelManager>.Instance.LastSectorUnlocked;
            // With no sector unlocked yet, progress is counted from zero.
            return (lLockedSector == null) ? 0 : lLockedSector.StarsToUnlockSector;
        }

        //--------------------------------------------------------------------------------------//

        public void ShipClick()
        {
            // If no sectors, no reaction to click
            if (SingletonMonoBehaviour<ShipHubController>.Instance.SectorsToUnlockCount <= 0)
            {
                return;
            }
            
            // Only the first pending sector's flag is checked; if that sector is unlocked the
            // click does nothing, otherwise every pending sector is unlocked below.
            if (SingletonMonoBehaviour<ShipHubController>.Instance.GetSectorToUnlockByIndex(0).PersistentData.SectorUnlocked)
            {
                // Sector is already unlocked, no reaction required
                return;
            }

            // Sequence goes here
            RunShipClickCallback();

            // Unlock sectors in backend
            for (int i = 0; i < SingletonMonoBehaviour<ShipHubController>.Instance.SectorsToUnlockCount; i++)
            {
                SingletonMonoBehaviour<ShipHubController>.Instance.GetSectorToUnlockByIndex(i).PersistentData.SectorUnlocked = true;
            }

            // Hides the ready notification before the unlock sequence starts.
            m_NotificationEffect.SetActive(false);
            StartSequence();

            // Set state
            bool lStarMachineClicked1;
            // Both flags are read before either is written, so the first click that gets this far
            // logs step 19 only and a later one logs step 30, each at most once.
            SingletonMonoBehaviour<User>.Instance.GetSetting("EarlyAccess01_StarMachineFed1", out lStarMachineClicked1);
            if (!lStarMachineClicked1)
            {
                var lEventName = "Early Access_01";
                var keys = new Dictionary<string, string>
                {
                    { "Step_", "19: Star Machine Fed 1" }
                };
                ValvadorMetrics.LogEventWithParameters(lEventName, keys);
                SingletonMonoBehaviour<User>.Instance.SetSettingCloud("EarlyAccess01_StarMachineFed1", true);
            }
            bool lStarMachineClicked2;
            SingletonMonoBehaviour<User>.Instance.GetSetting("EarlyAccess01_StarMachineFed2", out lStarMachineClicked2);
            if (lStarMachineClicked1 && !lStarMachineClicked2)
            {
                var lEventName = "Early Access_01";
                var keys = new Dictionary<string, string>
                {
                    { "Step_", "30: Star Machine Fed 2" }
                };
                ValvadorMetrics.LogEventWithParameters(lEventName, keys);
                SingletonMonoBehaviour<User>.Instance.SetSettingCloud("EarlyAccess01_StarMachineFed2", true);
            }
        }

        //--------------------------------------------------------------------------------------//
        [AdvancedInspector.Inspect]
        private void StartSequence()
        {
            // Follow the star star counter
            // Camera look at
            Vector3 lCurrentCameraPos = SingletonMonoBehaviour<ShipHubController>.Instance.ShipCamera.transform.position;
            // The target sits m_AnimationCameraZoom units back along z from the follow transform.
            Vector3 lCamerasDestination = new Vector3(m_CameraFollowTransform.position.x, m_CameraFollowTransform.position.y, m_CameraFollowTransform.position.z + (-m_AnimationCameraZoom));

            float lDistanceToTarget = Vector3.Distance(lCurrentCameraPos, lCamerasDestination);
            // Duration scales with distance: 10 units at a multiplier of 5 gives a 2 second
            // transition.
            m_AnimationCameraTransitionTime = lDistanceToTarget / SingletonMonoBehaviour<ShipRoomManager>.Instance.ZoomSpeedMultiplier;
            SingletonMonoBehaviour<ShipHubController>.Instance.StartCameraTransition(lCurrentCameraPos, lCamerasDestination, m_AnimationCameraTransitionTime);
            StartCoroutine(PerformEngineCreatureSequence());
        }

        //--------------------------------------------------------------------------------------//

        private IEnumerator PerformEngineCreatureSequence()
        {
            // Wait till the camera transition is finished
            yield return new WaitForSeconds(m_AnimationCameraTransitionTime);

            // Camera, touch and HUD input stay blocked until FadeInCallback restores them,
            // including when no unlock timeline is assigned.
            SingletonMonoBehaviour<ShipHubController>.Instance.PreventCameraMovement();
            SingletonMonoBehaviour<ShipHubController>.Instance.PreventTouchInput();
            SingletonMonoBehaviour<GameController>.Instance.PreventShipHUDInput();
            

            // 3d star count animation have been replaced by 2D
            for (int i = 0; i < m_StaticStars.Length; i++)
            {
                m_StaticStars[i].SetActive(false);
            }
            
            if (m_SectorUnlockFlow != null)
            {
                //Have the camera follow the star machine's transform
                m_CameraFollowing = true;
                StartCoroutine(CameraFollow());

                // The follow loop starts before the timeline plays, so the camera tracks the
                // machine from the timeline's first frame.
                m_SectorUnlockFlow.Play();

            }

        }

        //--------------------------------------------------------------------------------------//

        private IEnumerator CameraFollow()
        {
            while(m_CameraFollowing)
            {
                Vector3 lCamersDestination = new Vector3(m_CameraFollowTransform.position.x, m_CameraFollowTransform.position.y, m_CameraFollowTransform.position.z + (-m_AnimationCameraZoom));
                // Repositions the camera every frame while m_CameraFollowing is true; the loop
                // exits on the frame after the flag is cleared.
                SingletonMonoBehaviour<ShipHubController>.Instance.SetCameraPosition(lCamersDestination);

                yield return null;
            }
        }

        //--------------------------------------------------------------------------------------//
        
        public void FadeInCallback()
        {
            // Clearing this flag is what ends the CameraFollow loop.
            m_CameraFollowing = false;
            StopCoroutine(CameraFollow());

            // Tell ship controller that user can interact with it again
            SingletonMonoBehaviour<ShipHubController>.Instance.AllowCameraMovement();
            SingletonMonoBehaviour<ShipHubController>.Instance.AllowTouchInput();
            SingletonMonoBehaviour<GameController>.Instance.AllowShipHUDInput();
            // Activate new level select HUD via ui manager push
            var lNavigationHUD = ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Push<Game.UI.NavigationHUD>();
            // Opens the level select HUD with InitialSetup(true), whereas the navigation machine's
            // own click passes false.
            lNavigationHUD.InitialSetup(true);

            // Store ship based early access analytics
            bool lHasSectorTwoBeenReveaed;
            // Record open the second sector
            SingletonMonoBehaviour<User>.Instance.GetSetting("EarlyAccess01_Sector2Opened", out lHasSectorTwoBeenReveaed);
            // The stored cloud flag keeps this step from being logged on later unlocks.
            if (!lHasSectorTwoBeenReveaed)
            {
                var lEventName = "Early Access_01";
                var keys = new Dictionary<string, string>
                {
                    { "Step_", "20: Sector 2 Opened" }
                };
                ValvadorMetrics.LogEventWithParameters(lEventName, keys);
                SingletonMonoBehaviour<User>.Instance.SetSettingCloud("EarlyAccess01_Sector2Opened", true);
            }
        }
        //--------------------------------------------------------------------------------------//
        
        public void RunPostAnimationCallback()
        {
            if (m_PostAnimationCallback != null)
            {
                // One-shot like RunShipClickCallback: it is cleared after running, so it must be
                // set again before the next sequence.
                m_PostAnimationCallback();
                m_PostAnimationCallback = null;
            }
        }

        //--------------------------------------------------------------------------------------//
    }
}
