/*
 * Binds one level's data to a level token in the planet menu. Init stores the data and computes
 * the locked flag. It then replaces any children with a new counter prefab from the menu
 * controller, sets up the token only if the sector is unlocked, and adds the level's number under
 * it. EnableCounter later recomputes the lock and re-initializes the token, and can play the
 * unlock animation; DisableCounter hides the token. PlanetMenuClick acts only when the controller
 * reports this level in focus: it activates unlocked levels or shows a locked alert.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenveVio.UI;
using Game.UI;
using ZenveVio;
using PlanetMenu;

namespace LevelManagerNamespace
{
	[DisallowMultipleComponent]
	public class CounterInstance : MonoBehaviour
	{
		private LevelField m_LevelField;
		private bool m_LevelLocked;
		private CounterPrefab m_CounterPrefab;
		private float m_UnlockAnimationDuration;

		public LevelField LevelData
		{
			get { return m_LevelField; }
		}

		public int PlayerDoodleBeansCount
		{
			get { return m_LevelField.PersistentData.DoodleBeansCollectedCount; }
		}

		public int TotalDoodleBeansCount
		{
			get { return m_LevelField.Meta.DoodleBeanInLevel; }
		}

		public int PlayerStarsCount
		{
			get { return m_LevelField.PersistentData.StarsCollectedCount; }
		}

		public int TotalStarsCount
		{
			get { return m_LevelField.Meta.StarsInLevel; }
		}

		public bool IsActiveLevel
		{
			get {	
				// m_CounterPrefab is assigned only in Init, and only for planets that are not the
				// placeholder checked there, so it can be null here.
				if (m_CounterPrefab == null) {
					Debug.LogError ("[CounterInstance] CounterPrefab doesn't exist");
					return false;
				}
				return m_CounterPrefab.GetComponent<CounterPrefab> ().isActiveTokenEnabled;
			}
		}

		public void Init( LevelField lLevelData )
		{
			if( lLevelData == null )
			{
				Debug.LogError("[Counter Instance] No level data.");
				return;
			}

			m_LevelField = lLevelData;

            SetLockedState();

			// A planet with this inspector name gets no token. m_CounterPrefab stays null, so the
			// methods that check it log an error and return.
			if (m_LevelField.Sector.Planet.InspectorName != "Coming Soon...") {
				// Unity defers Destroy to the end of the frame, so the old children still exist
				// for the rest of this call while the new prefab is added beside them.
				foreach (Transform childTransform in transform) {
					Destroy (childTransform.gameObject);
				}

				m_CounterPrefab = Instantiate (PlanetMenuController.Instance.CounterPrefab, transform).GetComponent<CounterPrefab>();

                // While the sector is locked, the token keeps the prefab's default state;
                // EnableCounter initializes it once the sector has been unlocked.
                if (m_LevelField.Sector.PersistentData.SectorUnlocked)
                {
					m_CounterPrefab.Init(m_LevelLocked, m_LevelField.PersistentData.LevelComplete, m_LevelField.PersistentData.RawStarsCollected);
                }

				Instantiate(PlanetMenuController.Instance.CounterNumber(m_LevelField.LevelIndex), m_CounterPrefab.Number.transform);
			}
		}

		private void SetLockedState()
        {
            // A level counts as locked if its own flag is set or its sector is not yet unlocked;
            // an unlocked level in a locked sector is still treated as locked.
            m_LevelLocked = (m_LevelField.LevelLocked || !m_LevelField.Sector.PersistentData.SectorUnlocked);
        }
		
		private IEnumerator PlayUnlockAnimation( float lDuration )
		{
			m_CounterPrefab.PlayUnlockAnimation();
			
			yield return new WaitForSeconds( lDuration );
		}

		public void PlanetMenuClick()
		{
			if (m_LevelField == null)
            {
				Debug.LogError("[CounterInstance] Counter contains no level meta.");
				return;
			}

			if( m_CounterPrefab == null )
			{
				Debug.LogError("[CounterInstance] CounterPrefab wasn't found.");
				return;
			}

			// Clicks on a level that is not in focus do nothing.
			if (PlanetMenuController.Instance.IsLevelInFocus(this))
			{
				if (!m_LevelLocked)
				{
					PlanetMenuController.Instance.ActiveCounter(this);


					bool Step_Event_Early_Access_Level1Selected;

                    // Each metrics step is logged once, then guarded by a user setting that is set
                    // to true. The level 2 check uses the level 1 value read before that update.
                    // So the first qualifying click logs step 7 only, and a later click logs step
                    // 21.
                    User.Instance.GetSetting("EarlyAccess01_Level1Selected", out Step_Event_Early_Access_Level1Selected);              
					if (!Step_Event_Early_Access_Level1Selected)						
					{
						ValvadorMetrics.LogEventWithParameters("Early Access_01", new Dictionary<string, string>{
							{"Step_", "7: Level 1 Selected"}
						});
						User.Instance.SetSettingCloud("EarlyAccess01_Level1Selected", true); 
					}


					bool Step_Event_Early_Access_Level2Selected;
					User.Instance.GetSetting("EarlyAccess01_Level2Selected", out Step_Event_Early_Access_Level2Selected);              
					if (Step_Event_Early_Access_Level1Selected && !Step_Event_Early_Access_Level2Selected)						
					{
						ValvadorMetrics.LogEventWithParameters("Early Access_01", new Dictionary<string, string>{
							{"Step_", "21: Level 2 Selected"}
						});
						User.Instance.SetSettingCloud("EarlyAccess01_Level2Selected", true); 
					}
				}
				else
				{
					ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Push<TextAlertPopup>().InitialSetup(Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.LevelLocked), null);
				}
			}
		}
		
		public void EnableCounter( float lLevelUnlockDuration )
		{
			if( m_CounterPrefab == null )
			{
				Debug.LogError("[CounterInstance] Level Counter has no CounterPrefab on it");
				return;
			}

			SetLockedState();

			m_CounterPrefab.Init(m_LevelLocked, m_LevelField.PersistentData.LevelComplete, m_LevelField.PersistentData.RawStarsCollected);
			
			// A duration of zero refreshes the token without animation. Any other value, negative
			// included, also starts the unlock coroutine.
			if( lLevelUnlockDuration != 0 )
			{
				StartCoroutine( PlayUnlockAnimation( lLevelUnlockDuration ) );
			}
		}

		public void DisableCounter()
		{
			m_CounterPrefab.HideLevelToken();
		}

		void OnDrawGizmos()
		{
			Gizmos.color = Color.red;
			// Draws the collider radius in the Scene view; it expects a SphereCollider on the same
			// object.
			Gizmos.DrawSphere(transform.position, GetComponent<SphereCollider>().radius);
		}
	}
}
