/*
 * Represents one sector of a planet: the level counters found in its hierarchy, plus a lock
 * visual. Awake collects the counters in hierarchy order. Init then gives counter c the sector's
 * level at index c and creates the lock prefab under the lock parent. UnlockSector can wait and
 * play the lock's animation; it then hides the lock and enables the counters one by one through
 * UnlockLevels. UnlockLevels ends by re-enabling the menu controls and calling the controller's
 * star machine callback. The count properties sum values over all counters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenveVio.Validation;
using UnityEngine;
using PlanetMenu;

namespace LevelManagerNamespace
{
	[DisallowMultipleComponent]
	[ExecuteInEditMode]
	public class SectorInstance : MonoBehaviour
	{
        [SerializeField]
        GameObject m_LockParent;
        [SerializeField]
        GameObject m_LockPrefab;
        
        Sector m_SectorData;
        CounterInstance[] m_Counters;
        SectorLockPrefab m_LockInstance;

        public GameObject LockParent
        {
            get { return m_LockParent; }
        }

        public SectorLockPrefab LockInstance
        {
            get { return m_LockInstance; }
        }

        public string SectorName
        {
            get { return m_SectorData == null ? "Missing" : m_SectorData.SectorName; }
        }

        public CounterInstance[] SectorCounters
        {
            get { return m_Counters; }
        }

        /// <summary>
        /// Reads m_SectorData directly, so this and SectorUnlocked need Init to have run first.
        /// </summary>
        public int StarsToUnlock
        {
			get { return m_SectorData.StarsToUnlockSector;}
        }        
        
        public bool SectorUnlocked
        {
			get { return m_SectorData.PersistentData.SectorUnlocked; }
        }

		public int PlayerDoodleBeansCount
		{
			get { 
				int count = 0;
				for( int i = 0; i < m_Counters.Length; i++ ){
					count += m_Counters [i].PlayerDoodleBeansCount;
				}
				return count;
			}
		}

		public int TotalDoodleBeansCount
		{
			get { 
				int count = 0;
				for( int i = 0; i < m_Counters.Length; i++ ){
					count += m_Counters [i].TotalDoodleBeansCount;
				}
				return count;
			}
		}

		public int PlayerStarsCount
		{
			get { 
				int count = 0;
				for( int i = 0; i < m_Counters.Length; i++ ){
					count += m_Counters [i].PlayerStarsCount;
				}
				return count;
			}
		}

		public int TotalStarsCount
		{
			get { 
				int count = 0;
				for( int i = 0; i < m_Counters.Length; i++ ){
					count += m_Counters [i].TotalStarsCount;
				}
				return count;
			}
		}

		void Awake()
		{
			List<CounterInstance> counters = new List<CounterInstance>();
			FindCounters(counters, transform);
			m_Counters = counters.ToArray();
		}

        public bool Init(Sector lData)
        {
            if (lData == null)
            {
                Debug.LogError("[SectorInstance] Tried to initialize sector with null data.");
                return false;
            }

            // Init works only once per sector, so each sector gets a single lock instance and its
            // counters are bound only once.
            if (m_SectorData != null)
            {
                Debug.LogError("[SectorInstance] Tried to reinitialize existing sector instance.");
                return false;
            }

            m_SectorData = lData;
            gameObject.name = lData.SectorName;

            // Counter c receives the sector's level at index c, so the counter order in the
            // hierarchy must match the level order. CounterInstance.Init reports problems only by
            // logging, so this loop never makes Init return false.
            for (int c = 0; c < m_Counters.Length; c++)
            {
                m_Counters[c].Init( m_SectorData [c]);
            }

            m_LockInstance = Instantiate( m_LockPrefab, m_LockParent.transform ).GetComponent<SectorLockPrefab>();
            

            return true;
        }

        public IEnumerator UnlockSector(float lSectorUnlockDuration, float lLevelUnlockDuration, float lInitialCameraDelay)
        {
            // The camera delay and lock animation run only when both durations are non-zero;
            // otherwise the levels unlock at once. For example, (1, 0.5, 2) waits 2 s, plays the
            // lock animation, waits 1 s, then starts revealing levels.
            if( lSectorUnlockDuration != 0 && lLevelUnlockDuration != 0 )
            {
                yield return new WaitForSeconds(lInitialCameraDelay);

                m_LockInstance.PlayUnlockAnimation();

                yield return new WaitForSeconds(lSectorUnlockDuration);
            }

            // UnlockLevels runs as a separate coroutine, so the lock parent is hidden at once,
            // before any level has finished unlocking.
            StartCoroutine(UnlockLevels(lLevelUnlockDuration));

            m_LockParent.SetActive(false);
        }

        IEnumerator UnlockLevels(float lLevelUnlockDuration)
        {
            // Null entries are skipped with no wait. With a 0.5 s duration and 4 counters,
            // counters are enabled at 0, 0.5, 1.0 and 1.5 s, and the controls come back at 2.0 s.
            for (int i = 0; i < SectorCounters.Length; ++i) {
                if (SectorCounters[i] != null) {
                    SectorCounters[i].EnableCounter(lLevelUnlockDuration);

                    if (lLevelUnlockDuration != 0) {
                        yield return new WaitForSeconds(lLevelUnlockDuration);
                    }
                }
            }
            // FIX FOR PLANET CONTROLS NOT ENABLED
            // Kind of hacky
            PlanetMenuController.Instance.DisableControls(false);
            // Runs only after every counter has been enabled and its wait has passed.
            PlanetMenuController.Instance.PerformStarMachineCallback();
        }

        public void HideLevels()
        {
            for (int i = 0; i < SectorCounters.Length; ++i)
            {          
                SectorCounters[i].DisableCounter();
            }
        }
    
        public void Validate(ValidationResultBuilder lResult)
        {
            if( m_Counters.Length == 0 )
            {
                lResult.LogError("Sector does not contain any valid counters.");
                return;
            }

            // Like the planet check, this also counts counters nested under another counter or
            // placed on this object, which FindCounters skips. A mismatch fails validation.
            CounterInstance[] counters = GetComponentsInChildren<CounterInstance>().Where( c => { return c.gameObject.activeInHierarchy && c.enabled; }).ToArray();

            bool failed = m_Counters.Length != counters.Length;

            if( failed )
            {
                lResult.LogError("Sector contain invalid counters.");
                return;
            }
        }

        /// <summary>
        /// Same walk as the planet's sector search: enabled counters are collected without
        /// searching below them, other active children are searched recursively, and inactive
        /// subtrees are skipped.
        /// </summary>
        void FindCounters(List<CounterInstance> lCounters, Transform lTransform)
        { 
            if( lCounters == null )
            {
                return;
            }

            for( int c=0;c<lTransform.childCount;c++)
            {
                Transform child = lTransform.GetChild(c);

                if( !child.gameObject.activeInHierarchy )
                {
                    continue;
                }

                CounterInstance counter = child.GetComponent<CounterInstance>();

                if( counter && counter.enabled )
                {
                    lCounters.Add(counter);
                }
                else
                {
                    FindCounters(lCounters, child);
                }
            }
        }
	}
}
