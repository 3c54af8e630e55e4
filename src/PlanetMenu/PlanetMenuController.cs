/*
 * Builds the planet-menu scene from LevelManager's solar systems, tracks which planet and sector
 * are in focus, and flies a dedicated camera between sectors. Start spawns the planets and
 * restores the saved planet and sector indices, clamped to what exists. Begin swaps in the menu
 * camera, shows lock states, can play a sector-unlock reveal, and subscribes to clicks; End undoes
 * that. In Update, directional input changes the indices. StartTransition first snapshots the
 * camera's start pose, then a coroutine eases the camera along a curve and FocusOnSector snaps it
 * to the final pose. Clicks are raycast onto the map and forwarded to the hit object by message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.UI;
using ZenveVio;
using ZenveVio.UI;
using LevelManagerNamespace;
using ShipRooms;

namespace PlanetMenu
{
    public class PlanetMenuController : SingletonMonoBehaviour<PlanetMenuController>
    {
        //--------------------------------------------------------------------------------------------
        [SerializeField]
        private float m_PlanetSpacing = 1.2f;
        /// <summary>
        /// Extra gap between the camera and the sector, added on top of the sector's distance from
        /// its planet anchor.
        /// </summary>
        [SerializeField]
        private float m_CameraDistanceFromPlanet = 10.0f;
        [SerializeField, Tooltip("Time in seconds to move between planets")]
        private float m_PlanetTransitionTime = 1.0f;
        [SerializeField, Tooltip("Time in seconds to move between sectors")]
        private float m_SectorTransitionTime = 1.0f;

        //--------------------------------------------------------------------------------------------
        [SerializeField]
        private StandardShaderSettings m_ShaderSettings;

        [SerializeField]
        private Camera m_PlanetMenuCamera;

        //--------------------------------------------------------------------------------------------
        private NavigationHUD m_NavigationHudPanel;

        /// <summary>
        /// Flat list of every spawned planet across all solar systems, in spawn order.
        /// m_CurrentPlanet indexes it, and UnlockNewSector indexes it by a sector's Planet.Index.
        /// </summary>
        private List<PlanetInstance> m_Planets;

        /// <summary>
        /// Index into m_Planets of the planet in focus.
        /// </summary>
        private int m_CurrentPlanet;

        /// <summary>
        /// Index of the focused sector within the current planet.
        /// </summary>
        private int m_CurrentSector;

        /// <summary>
        /// Start pose for a transition: the pivot here, the outward direction in m_StartRotation,
        /// and the sector radius in m_StartDistance. StartTransition captures all three and both
        /// transition coroutines read them.
        /// </summary>
        private Vector3 m_StartPosition;

        private Quaternion m_StartRotation;

        /// <summary>
        /// Elapsed seconds of the running transition. StartTransition resets it to zero, and
        /// PerformTransition and MoveCameraToSector both advance it.
        /// </summary>
        private float m_TransitionTime;

        private float m_StartDistance;

        /// <summary>
        /// These three durations go only to the first pending sector's UnlockSector call; the other
        /// pending sectors unlock with zeros.
        /// </summary>
        [SerializeField]
        private float m_SectorUnlockAnimationDuration  = 1.5f;

        [SerializeField]
        private float m_LevelUnlockAnimationDuration = 0.5f;

        [SerializeField]
        private float m_DelayAfterCameraPanForSectorUnlock = 1.0f;

        //--------------------------------------------------------------------------------------------
        [SerializeField]
        private AudioPoolClip m_SwipeAudio;

        /// <summary>
        /// Fetched in Start from this object and used as the output for the swipe sound.
        /// </summary>
        private AudioSource m_AudioSource;

        /// <summary>
        /// When false, Update ignores all directional input.
        /// </summary>
        private bool m_AllowSwiping = true;

        [SerializeField]
        private AudioPoolClip m_CounterAudio;

        public Camera PlanetMenuCamera
        {
            get { return m_PlanetMenuCamera; }
        }

        public AudioPoolClip CounterAudio
        {
            get { return m_CounterAudio; }
        }

        /// <summary>
        /// One-shot action, run and cleared the next time ActiveCounter opens a level popup.
        /// </summary>
        private System.Action m_ActiveCounterCallback;

        //--------------------------------------------------------------------------------------------
        [SerializeField]
        private GameObject[] m_DecorationPrefabs;
        //--------------------------------------------------------------------------------------------
        [SerializeField]
        private AnimationCurve m_PlanetTransitionCurve;
        [SerializeField]
        private AnimationCurve m_SectorTransitionCurve;

        [SerializeField]
        private GameObject m_CounterPrefab;

        [SerializeField]
        private GameObject[] m_CounterNumbers;

        public GameObject CounterPrefab
        {
            get { return m_CounterPrefab; }
        }

        /// <summary>
        /// No bounds check is made, so lLevelIndex must lie within m_CounterNumbers or an
        /// IndexOutOfRangeException is thrown.
        /// </summary>
        public GameObject CounterNumber(int lLevelIndex)
        {
            return m_CounterNumbers[lLevelIndex];
        }

        //--------------------------------------------------------------------------------------------
        public int GetPlanetAmount { get { return m_Planets.Count; } }

        public bool AllowSwiping { set { m_AllowSwiping = value; } }

        public System.Action ActiveCounterCallback { set { m_ActiveCounterCallback = value; } }

        //------------------------------EVENTS----------------------------------------------------------
        public override void Awake()
        {
            base.Awake();

            // The menu camera stays disabled until Begin enables it.
            m_PlanetMenuCamera.enabled = false;

            // The 16 only sets the initial capacity; the list grows as SpawnPlanet adds planets.
            m_Planets = new List<PlanetInstance>(16);
        }

        // Use this for initialization
        void Start()
        {
            m_AudioSource = GetComponent<AudioSource>();

            StartCoroutine(TurnOffCamera());

            // Spawning must come before the clamps below, because they read the planet count and
            // the sector count.
            SpawnPlanet();

            // Use stored saved data
            User.Instance.GetSetting("CurrentPlanetIndex", out m_CurrentPlanet);

            // Clamp planet
            if (m_CurrentPlanet < 0)
                m_CurrentPlanet = 0;

            // A saved index past the end is pulled back to the last planet; for example, 5 with 3
            // planets becomes 2.
            if (m_CurrentPlanet >= m_Planets.Count)
                m_CurrentPlanet = m_Planets.Count - 1;

            // The sector clamp uses the current planet's sector count, so it has to follow the
            // planet clamp.
            User.Instance.GetSetting("CurrentSectorIndex", out m_CurrentSector);

            // Clamp sector
            if (m_CurrentSector < 0)
                m_CurrentSector = 0;

            if (m_CurrentSector >= m_Planets[m_CurrentPlanet].SectorCount)
                m_CurrentSector = m_Planets[m_CurrentPlanet].SectorCount - 1;
        }

        /// <summary>
        /// On destroy
        /// </summary>
        void OnDestroy()
        {
            // Removes the handler so the static click event no longer calls into a destroyed
            // controller.
            InputManager.OnClick -= OnClick;
        }

        void Update()
        {
            if(!m_AllowSwiping)
                return;

            //PROCESS SWIPING
            int lOldPlanetIndex = m_CurrentPlanet;

            // Together with the planet index saved just above, this flag decides after the input
            // checks whether a planet or a sector transition runs.
            bool lHasSwiped = false;

            // Ensure correct panel visible
            if (UIManager.Instance.TopPanel is NavigationHUD && m_NavigationHudPanel != null && !m_NavigationHudPanel.IsDisabledControlsPanelActive)
            {
                // Up Pressed
                if (SingletonMonoBehaviour<SwipeInterpreter>.Instance.InputController.WasActivated(InputController.State.Up))
                {
                    // Up moves to the previous planet, stopping at 0, and resets the sector to 0.
                    // StartTransition runs before the indices change because it snapshots the pose
                    // of the sector being left.
                    int lTargetIndex = m_CurrentPlanet - 1;

                    if (lTargetIndex < 0)
                        lTargetIndex = 0;

                    if (m_CurrentPlanet != lTargetIndex)
                    {
                        StartTransition();
                        lHasSwiped = true;
                        m_CurrentPlanet = lTargetIndex;
                        m_CurrentSector = 0;
                        UpdateNavigationHUD();
                    }
                }

                // Down Pressed
                if (SingletonMonoBehaviour<SwipeInterpreter>.Instance.InputController.WasActivated(InputController.State.Down))
                {
                    // Down moves to the next planet, stopping at the last one.
                    int lTargetIndex = m_CurrentPlanet + 1;

                    if (lTargetIndex >= m_Planets.Count)
                        lTargetIndex = m_Planets.Count - 1;

                    if (m_CurrentPlanet != lTargetIndex)
                    {
                        StartTransition();
                        lHasSwiped = true;
                        m_CurrentPlanet = lTargetIndex;
                        m_CurrentSector = 0;
                        UpdateNavigationHUD();
                    }
                }

                // Right pressed
                if (SingletonMonoBehaviour<SwipeInterpreter>.Instance.InputController.WasActivated(InputController.State.Right))
                {
                    // Right steps to the lower sector index and Left to the higher one, each
                    // clamped to the current planet's range.
                    int lTargetIndex = m_CurrentSector - 1;

                    if (lTargetIndex < 0)
                        lTargetIndex = 0;

                    if (m_CurrentSector != lTargetIndex)
                    {
                        StartTransition();
                        lHasSwiped = true;
                        m_CurrentSector = lTargetIndex;
                        UpdateNavigationHUD();
                    }
                }

                // Left pressed
                if (SingletonMonoBehaviour<SwipeInterpreter>.Instance.InputController.WasActivated(InputController.State.Left))
                {
                    int lTargetIndex = m_CurrentSector + 1;

                    if (lTargetIndex >= m_Planets[m_CurrentPlanet].SectorCount)
                        lTargetIndex = m_Planets[m_CurrentPlanet].SectorCount - 1;

                    if (m_CurrentSector != lTargetIndex)
                    {
                        StartTransition();
                        lHasSwiped = true;
                        m_CurrentSector = lTargetIndex;
                        UpdateNavigationHUD();
                    }
                }
            }

            // Move if planets were spawned and a swipe happened
            if(transform.childCount > 0 && lHasSwiped)
            {
                // A changed planet index selects the planet timing and curve; otherwise the sector
                // ones are used.
                if(lOldPlanetIndex != m_CurrentPlanet)
                {
                    StartCoroutine(PerformTransition(true));
                }
                else
                {
                    StartCoroutine(PerformTransition(false));
                }
            }
        }

        /// <summary>
        /// Start transition
        /// </summary>
        private void StartTransition()
        {
            StopCoroutine("PerformTransition");

            // Restarting from zero makes the next coroutine run its full length.
            m_TransitionTime = 0.0f;

            // When the camera looks at the planet centre, its reversed forward points from the
            // centre out toward the camera. This matches how the coroutines use the rotation to
            // push the camera outward.
            m_StartRotation = Quaternion.LookRotation(-m_PlanetMenuCamera.transform.forward);
            PlanetInstance lActivePlanet = m_Planets[m_CurrentPlanet];
            SectorInstance lCurrentSector = lActivePlanet.GetSector(m_CurrentSector);
            GeoAnchor lGeoAnchor =lCurrentSector.GetComponentInParent<GeoAnchor>();
            // The pivot is the GeoAnchor above the current sector, not the sector itself.
            m_StartPosition = lGeoAnchor.transform.position;

            // The sector's radius from its anchor, later interpolated toward the target sector's
            // radius.
            m_StartDistance = Vector3.Distance(lCurrentSector.transform.position, lGeoAnchor.transform.position);

            m_SwipeAudio.PlayClip(m_AudioSource, null);
        }

        /// <summary>
        /// Perform transition
        /// </summary>
        private IEnumerator PerformTransition(bool planetTransition)
        {
            // Planet and sector moves have separate durations and easing curves.
            float lLengthOfTransition = planetTransition ? m_PlanetTransitionTime : m_SectorTransitionTime;

            AnimationCurve lTransitionCurve = planetTransition ? m_PlanetTransitionCurve : m_SectorTransitionCurve;

            // The time is clamped to the length so the last frame evaluates the curve at exactly
            // 1. For example, with a length of 1, a time of 0.98 plus a delta of 0.05 becomes 1.
            while(m_TransitionTime < lLengthOfTransition)
            {
                m_TransitionTime +=Time.deltaTime;

                if (m_TransitionTime > lLengthOfTransition)
                    m_TransitionTime = lLengthOfTransition;

                float lDistanceTraveled = m_TransitionTime / lLengthOfTransition;

                lDistanceTraveled = lTransitionCurve.Evaluate(lDistanceTraveled);

                // The target is re-read every frame from the current indices, so changing them
                // mid-flight redirects the camera.
                SectorInstance lCurrentSector = m_Planets[m_CurrentPlanet].GetSector(m_CurrentSector);

                GeoAnchor lGeoAnchor = lCurrentSector.GetComponentInParent<GeoAnchor>();

                Vector3 lTargetPosition = lGeoAnchor.transform.position;

                Quaternion lTargetRotation = Quaternion.LookRotation(lCurrentSector.transform.up);

                float lTargetDistance = Vector3.Distance(lCurrentSector.transform.position, lGeoAnchor.transform.position);

                // Lerp over time
                Vector3 lLerpPosition = Vector3.Lerp(m_StartPosition, lTargetPosition, lDistanceTraveled);

                Quaternion lLerpRotation = Quaternion.Slerp(m_StartRotation, lTargetRotation, lDistanceTraveled);

                float lLerpDistance = Mathf.Lerp(m_StartDistance, lTargetDistance, lDistanceTraveled);

                // Keep cam on line
                m_PlanetMenuCamera.transform.position = lLerpPosition + lLerpRotation * Vector3.forward * (lLerpDistance + m_CameraDistanceFromPlanet);
                m_PlanetMenuCamera.transform.LookAt(lLerpPosition, Vector3.up);

                // Advances one interpolation step per rendered frame.
                yield return null;
            }

            // Straight point at
            FocusOnSector();
        }

        /// <summary>
        /// Focus camera onto sector
        /// </summary>
        private void FocusOnSector()
        {
            // Final pose: the camera is placed along the sector's up from the anchor, at the
            // radius plus the gap, and aimed at the sector rather than the planet centre.
            SectorInstance lActiveSector = m_Planets[m_CurrentPlanet].GetSector(m_CurrentSector);

            GeoAnchor lGeoAnchor = lActiveSector.GetComponentInParent<GeoAnchor>();

            float lDistanceToPlanet = Vector3.Distance(lActiveSector.transform.position, lGeoAnchor.transform.position);

            m_PlanetMenuCamera.transform.position = lGeoAnchor.transform.position + lActiveSector.transform.up * (lDistanceToPlanet + m_CameraDistanceFromPlanet);
            m_PlanetMenuCamera.transform.LookAt(lActiveSector.transform, Vector3.up);
        }

        /// <summary>
        /// Begin panning camera to appropriate sector
        /// </summary>
        public IEnumerator MoveCameraToSector(SectorInstance lSectorToMoveTo)
        {
            // The instance is found by a linear search over all planets. The break only leaves the
            // sector loop, so the remaining planets are still scanned. If nothing matches, both
            // indices stay -1.
            bool lIsPlanetTransition = false;
            int targetSectorIndex = -1;
            int targetSectorPlanetIndex = -1;

            for (int i = 0; i < m_Planets.Count; ++i)
            {
                for (int j = 0; j < m_Planets[i].SectorCount; ++j)
                {
                    if (lSectorToMoveTo == m_Planets[i].GetSector(j))
                    {
                        // A planet transition is chosen only when the sector belongs to a planet
                        // other than the current one.
                        if(m_CurrentPlanet != i)
                        {
                            lIsPlanetTransition = true;
                        }

                        targetSectorIndex = j;
                        targetSectorPlanetIndex = i;
                        break;
                    } 
                }
            }
            
            UpdateNavigationHUD();

            float lLengthOfTransition =    lIsPlanetTransition ?  m_PlanetTransitionTime : m_SectorTransitionTime;

            AnimationCurve lTransitionCurve = lIsPlanetTransition ? m_PlanetTransitionCurve : m_SectorTransitionCurve;

            // This loop relies on the start pose and the zeroed time set by an earlier
            // StartTransition call, as UnlockNewSector does.
            while (m_TransitionTime < lLengthOfTransition)
            {
                m_TransitionTime += Time.deltaTime;

                if (m_TransitionTime > lLengthOfTransition)
                    m_TransitionTime = lLengthOfTransition;

                float lDistanceTraveled = m_TransitionTime / lLengthOfTransition;

                lDistanceTraveled = lTransitionCurve.Evaluate(lDistanceTraveled);

                GeoAnchor lGeoAnchor = lSectorToMoveTo.GetComponentInParent<GeoAnchor>();

                Vector3 lTargetPosition = lGeoAnchor.transform.position;

                Quaternion lTargetRotation = Quaternion.LookRotation(lSectorToMoveTo.transform.up);

                float lTargetDistance = Vector3.Distance(lSectorToMoveTo.transform.position, lGeoAnchor.transform.position);

                // Lerp over time
                Vector3 lLerpPosition = Vector3.Lerp(m_StartPosition, lTargetPosition, lDistanceTraveled);

                Quaternion lLerpRotation = Quaternion.Slerp(m_StartRotation, lTargetRotation, lDistanceTraveled);

                float lLerpDistance = Mathf.Lerp(m_StartDistance, lTargetDistance, lDistanceTraveled);

                // Keep cam on line
                m_PlanetMenuCamera.transform.position = lLerpPosition + lLerpRotation * Vector3.forward * (lLerpDistance + m_CameraDistanceFromPlanet);
                m_PlanetMenuCamera.transform.LookAt(lLerpPosition, Vector3.up);

                // The indices are written every frame of the move. When the sector was not found,
                // an error is logged each frame while the camera still flies to the given
                // instance.
                if(targetSectorIndex != -1 && targetSectorPlanetIndex != -1)
                {
                    m_CurrentSector = targetSectorIndex;
                    m_CurrentPlanet = targetSectorPlanetIndex;   
                }
                else
                {
                    Debug.LogError("[PlanetMenuController] Couldn't find target sector in list of sectors");
                }

                yield return null;
            }

            FocusOnSector();
        }

        /// <summary>
        /// Begin use of this controller
        /// </summary>
		public void Begin(NavigationHUD lNavigationHudPanel, bool lShowSectorReveal)
        {
            // Hands the view over from the ship camera to the menu camera and starts the menu
            // camera's audio.
            ShipHubController.Instance.ShipCamera.gameObject.SetActive(false);
            m_PlanetMenuCamera.gameObject.SetActive(true);
            m_PlanetMenuCamera.GetComponent<AudioSource>().Play();
            
            // This must be assigned before UnlockNewSector and UpdateNavigationHUD, both of which
            // use the panel.
            m_NavigationHudPanel = lNavigationHudPanel;

            // Set lock status
            for (int i = 0; i < m_Planets.Count; ++i)
            {
                for (int j = 0; j < m_Planets[i].SectorCount; j++)
                {
                    // Each sector's lock visual mirrors its SectorUnlocked flag.
                    if (m_Planets[i].GetSector(j).SectorUnlocked)
                    {
                        m_Planets[i].GetSector(j).LockParent.SetActive(false);
                    }
                    else
                    {
                        m_Planets[i].GetSector(j).LockParent.SetActive(true);
                    }
                }
            }

            // If player coming back from starmachine
            if (lShowSectorReveal)
            {
                // Starts the animated unlock of the first pending sector, including the camera
                // move to it.
                UnlockNewSector(true);
            }

            UpdateNavigationHUD();

            SingletonMonoBehaviour<SwipeInterpreter>.Instance.SwipeActive = true;

            m_PlanetMenuCamera.enabled = true;

            // Snaps the camera to the current sector straight away; no interpolation is done here.
            FocusOnSector();

            SingletonMonoBehaviour<StandardShaderController>.Instance.Settings = m_ShaderSettings;

            // This handler is removed again in End and OnDestroy.
            InputManager.OnClick += OnClick;
        }

        /// <summary>
        /// Begin use of this controller
        /// </summary>
        public void Begin(NavigationHUD lNavigationHudPanel, int lPlanetIndex, int lSectorIndex)
        {
            // The indices are stored without clamping, then the main Begin runs with no sector
            // reveal.
            m_CurrentPlanet = lPlanetIndex;
            m_CurrentSector = lSectorIndex;

            Begin(lNavigationHudPanel, false);
        }

        /// <summary>
        /// Force transition to a new planet/sector
        /// </summary>
        public void Transition(int lPlanetIndex, int lSectorIndex)
        {
            // The snapshot is taken before the indices change. The planet timing and curve are
            // used even if only the sector differs.
            StartTransition();

            m_CurrentPlanet = lPlanetIndex;
            m_CurrentSector = lSectorIndex;

            UpdateNavigationHUD();

            StartCoroutine(PerformTransition(true));
        }

        /// <summary>
        /// End use of this controller, back in ship room now.
        /// </summary>
        public void End()
        {
            // Reverses Begin's click subscription, camera audio, camera activation and swipe
            // activation, then resets the swipe interpreter.
            InputManager.OnClick -= OnClick;
            m_PlanetMenuCamera.GetComponent<AudioSource>().Stop();
            m_PlanetMenuCamera.gameObject.SetActive(false);

            SingletonMonoBehaviour<SwipeInterpreter>.Instance.SwipeActive = false;

            m_PlanetMenuCamera.enabled = false;

            SingletonMonoBehaviour<SwipeInterpreter>.Instance.Reset();
        }

        /// <summary>
        /// Turn off camera, give prefabs time to Awake!
        /// </summary>
        IEnumerator TurnOffCamera()
        {
            // The camera object stays active until the end of the first frame before it is
            // deactivated.
            yield return new WaitForEndOfFrame();
            m_PlanetMenuCamera.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reinit planets now the GameController has finished painting them
        /// </summary>
        public void SetupPlanets()
        {
            // Rebuilds every planet object and the list from scratch. The current planet and
            // sector indices are left unchanged.
            SpawnPlanet();
        }

        /// <summary>
        /// Unlock sector
        /// </summary>
        void UnlockNewSector(bool lPlayAnimation)
        {
            // With nothing pending, the lock states and controls stay as they are.
            if (ShipHubController.Instance.SectorsToUnlockCount <= 0)
                return;

            // This method disables controls but never re-enables them.
            DisableControls(true);

            Sector lSectorToUnlock = ShipHubController.Instance.GetSectorToUnlockByIndex(0);
            // Only the first pending sector gets the camera pan and timed animation; the loops
            // below unlock the rest with zero durations.
            SectorInstance lSectorInstance = m_Planets[lSectorToUnlock.Planet.Index].GetSector(lSectorToUnlock.Index);

            // The sector is forced into its locked look with its levels hidden, so the unlock
            // starts from that state.
            lSectorInstance.LockParent.SetActive(true);
            lSectorInstance.HideLevels();

            if (lPlayAnimation)
            {
                // The start pose is snapshotted here, which MoveCameraToSector needs before it
                // runs.
                StartTransition();

                StartCoroutine(MoveCameraToSector(lSectorInstance));

                StartCoroutine(lSectorInstance.UnlockSector(m_SectorUnlockAnimationDuration, m_LevelUnlockAnimationDuration, 
                                                            m_DelayAfterCameraPanForSectorUnlock));

                // Unlock others without animation
                for (int j = 1; j < ShipHubController.Instance.SectorsToUnlockCount; ++j)
                {
                    Sector lExtraSectorToUnlock = ShipHubController.Instance.GetSectorToUnlockByIndex(j);
                    SectorInstance lExtraSectorInstance = m_Planets[lExtraSectorToUnlock.Planet.Index].GetSector(lExtraSectorToUnlock.Index);
                    StartCoroutine(lExtraSectorInstance.UnlockSector(0f, 0f, 0f));
                }
            }
            else
            {
                // Without animation, every pending sector, including the first, unlocks with zero
                // durations and no camera move.
                StartCoroutine(lSectorInstance.UnlockSector(0f, 0f, 0f));
                for (int j = 1; j < ShipHubController.Instance.SectorsToUnlockCount; ++j)
                {
                    Sector lExtraSectorToUnlock = ShipHubController.Instance.GetSectorToUnlockByIndex(j);
                    SectorInstance lExtraSectorInstance = m_Planets[lExtraSectorToUnlock.Planet.Index].GetSector(lExtraSectorToUnlock.Index);
                    StartCoroutine(lExtraSectorInstance.UnlockSector(0f, 0f, 0f));
                }
            }
        }

        /// <summary>
        /// Update navigationhud
        /// </summary>
        private void UpdateNavigationHUD()
        {
            // Requires m_NavigationHudPanel, which Begin assigns, and valid current indices.
            m_NavigationHudPanel.SetPlanetNameText(m_Planets[m_CurrentPlanet].PlanetName);
            m_NavigationHudPanel.SetSectorNameText(m_Planets[m_CurrentPlanet].GetSector(m_CurrentSector).SectorName);
            m_NavigationHudPanel.SetStarCountText(m_Planets[m_CurrentPlanet].PlayerStarsCount, m_Planets[m_CurrentPlanet].TotalStarsCount);
            m_NavigationHudPanel.SetSectorUnlockText(m_Planets[m_CurrentPlanet].GetSector(m_CurrentSector).SectorUnlocked, GameController.Instance.PlayersStarsCollected,
                                                     m_Planets[m_CurrentPlanet].GetSector(m_CurrentSector).StarsToUnlock);
        }

        /// <summary>
        /// Should navigation hud and this controller respond to input?
        /// </summary>
		public void DisableControls(bool lActivate)
        {
            // Forwards the flag to the HUD unchanged.
            m_NavigationHudPanel.DisableControls(lActivate);
        }

        /// <summary>
        /// Perform star machine callback
        /// </summary>
		public void PerformStarMachineCallback()
        {
            // Does nothing when no "Navigation" room exists or its "StarMachine" object has no
            // StarMachine component.
            ShipRoomBase lShipRoom = ShipRoomManager.Instance.GetShipRoomByID("Navigation");

            if (lShipRoom != null)
            {
                StarMachine lStarMachine = lShipRoom.GetRoomObjectByID("StarMachine").GetComponent<StarMachine>();

                if (lStarMachine != null)
                    lStarMachine.RunPostAnimationCallback();
            }
        }

        /// <summary>
        /// On click
        /// </summary>
        void OnClick(ITouch touch)
        {
            Ray ray = m_PlanetMenuCamera.ScreenPointToRay(touch.position);

            RaycastHit rch;

            // Only colliders on the "WorldMap" layer count, so the ship's colliders behind the map
            // do not catch the tap.
            if (Physics.Raycast(ray, out rch, Mathf.Infinity, 1 << LayerMask.NameToLayer("WorldMap")))
            {
                // Every component on the hit object that defines PlanetMenuClick receives the
                // call. DontRequireReceiver keeps objects without that method from raising an
                // error.
                rch.collider.gameObject.SendMessage("PlanetMenuClick", SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// Trigger new state as soon as it is visible
        /// </summary>
        public void ActiveCounter(CounterInstance lCounter)
        {
            // Each guard below logs and returns. Only a counter inside the sector currently in
            // focus opens the popup.
            if (lCounter == null)
            {
                Debug.LogError("[PlanetMenuController] Tried to active counter with a null instance.");
                return;
            }

            SectorInstance lSector = lCounter.GetComponentInParent<SectorInstance>();
            if (lSector == null)
            {
                Debug.LogError("[PlanetMenuController] Tried to activate counter but could not find its parent sector.");
                return;
            }


            // This catches a missing list or an index past the end; negative indices are not
            // checked here.
            if (m_Planets == null || m_CurrentPlanet >= m_Planets.Count)
            {
                Debug.LogError("[PlanetMenuController] Could not find planet based on current index.");
                return;
            }

            if (m_Planets[m_CurrentPlanet].GetSector(m_CurrentSector) != lSector)
            {
                Debug.Log("[PlanetMenuController] Tried to activate counter but its sector is not in focus");
                return;
            }

            // The callback is cleared after running, so it fires at most once per assignment.
            if (m_ActiveCounterCallback != null)
            {
                m_ActiveCounterCallback();
                m_ActiveCounterCallback = null;
            }
            // Pushes the level popup, plays the counter sound without a specific source, and fills
            // the popup with the counter's level data.
            LevelSelectedPopup lLevelSelectedPopup = UIManager.Instance.Push<LevelSelectedPopup>();
            CounterAudio.PlayClip(null, null);
            lLevelSelectedPopup.Initialize(lCounter.LevelData);
        }

        /// <summary>
        /// Are we currently looking at the sector this level belongs to?
        /// </summary>
        public bool IsLevelInFocus(CounterInstance lLevel)
        {
            // True only when the level's nearest parent SectorInstance is the sector in focus.
            if (m_Planets[m_CurrentPlanet].GetSector(m_CurrentSector) != lLevel.GetComponentInParent<SectorInstance>())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null if this level is last for this player on current planet
        /// </summary>
        public LevelField GetNextLevelOnCurrentPlanet(LevelField lCurrentLevel)
        {
            // Delegates to the current planet, which returns null when this level is the player's
            // last one there.
            return m_Planets[m_CurrentPlanet].GetNextLevel(lCurrentLevel);
        }

        /// <summary>
        /// Spawn planet prefab instance
        /// </summary>
        void SpawnPlanet()
        {
            // Kill old children
            for (int i = 0; i < transform.childCount; i++)
                Destroy(transform.GetChild(i).gameObject);
            
            // Validate
            LevelManager lLevelManager = Singleton<LevelManager>.Instance;

            // Without a LevelManager, this returns after destroying the old children but before
            // clearing m_Planets.
            if (lLevelManager == null)
            {
                Debug.LogError("[PlanetMenuController] Could not find instance of LevelManager, cannot find any planet data to display.");
                return;
            }

            // Start at index 0
            m_Planets.Clear();
            // The count runs across all solar systems, so each planet gets its own slot on one
            // vertical line. With a spacing of 1.2, the first planet of the second system, after
            // two planets in the first, sits at y 2.4.
            int lPreviousPlanetsCount = 0;

            // Spawn in all planets
            foreach (SolarSystem lSolarSystem in lLevelManager)
            {
                // Skip empty entries
                if (lSolarSystem == null)
                    continue;

                // Each solar system gets an empty parent named after it, placed at this
                // controller's origin with identity rotation and unit scale.
                GameObject lSolarSystemParent = new GameObject(lSolarSystem.ToString());
                lSolarSystemParent.transform.parent = transform;
                lSolarSystemParent.transform.localPosition = Vector3.zero;
                lSolarSystemParent.transform.localRotation = Quaternion.identity;
                lSolarSystemParent.transform.localScale = Vector3.one;
                for (int i = 0; i < lSolarSystem.Length; i++)
                {
                    Planet lPlanetPrefabs = lSolarSystem[i];

                    // Skip empty entries
                    if (lPlanetPrefabs == null)
                        continue;

                    // Instantiate an instance
                    PlanetInstance lPlanetInstance = Instantiate(lPlanetPrefabs.PlanetInstance);
                    // The instance is initialised with its planet data before being parented and
                    // positioned.
                    lPlanetInstance.Init(lPlanetPrefabs);
                    lPlanetInstance.transform.parent = lSolarSystemParent.transform;
                    lPlanetInstance.transform.localPosition = Vector3.zero + Vector3.up * lPreviousPlanetsCount * m_PlanetSpacing;
                    lPlanetInstance.transform.localRotation = Quaternion.identity;
                    lPlanetInstance.transform.localScale = Vector3.one;
                    // Null entries are skipped, so a planet's index in m_Planets always equals
                    // lPreviousPlanetsCount at its spawn.
                    m_Planets.Add(lPlanetInstance);

                    // A decoration is picked at random for each planet and placed at the same
                    // spot. m_DecorationPrefabs needs at least one entry or the lookup throws.
                    int planetDecorationIndex = Random.Range(0, m_DecorationPrefabs.Length);
                    GameObject lDecorationPlanet = Instantiate(m_DecorationPrefabs[planetDecorationIndex]);
                    lDecorationPlanet.transform.parent = lSolarSystemParent.transform;
                    lDecorationPlanet.transform.localPosition = Vector3.zero + Vector3.up * lPreviousPlanetsCount * m_PlanetSpacing;
                    lDecorationPlanet.transform.localRotation = Quaternion.identity;
                    lDecorationPlanet.transform.localScale = Vector3.one;

                    lPreviousPlanetsCount++;
                }
            }
        }
    }
}
