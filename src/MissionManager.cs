/*
 * Tracks progress on two inspector-set mission lists, daily missions and doodlbean challenges, and
 * restores their progress by name from JSON saved in user settings. Gameplay reports progress
 * through IncrementMissionScore and UsedPickup, which update every matching mission in both lists.
 * Update resets the daily missions whenever the UTC day number moves past m_Day. Saving writes
 * each list to cloud settings, but not during level gameplay unless forced. Score and level are
 * cached from user settings and re-read after cloud data arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;
using BrivaRo.MiniJSON;

using EvneDor;

[AdvancedInspector(true, false)]
public class MissionManager : SingletonMonoBehaviour<MissionManager>
{
	public event Action<Mission, Mission> OnMissionComplete;

	const int MISSION_GROUP_COUNT = 3;
	const string MISSION_GROUP_KEY = "MissionGroup_";
	const string LEVEL_KEY = "MissionLevel";
	const string SCORE_KEY = "MissionManager_CurrentScore";
	const string COMPLETE_COUNT_KEY = "MissionManager_CompleteCount";
	const string COMPLETE_LIST_KEY = "MissionManager_Outstanding";
	const string DAILY_MISSON_LIST_KEY = "Daily_Missions";
	const string DOODLBEAN_CHALLENGE_LIST_KEY = "DoodlebeanChallenge"; 

	[SerializeField] AnimationCurve m_ScoreThresholdCurve;
	[SerializeField] int[] m_SkipTypeCost;
	[SerializeField] AnimationCurve m_LevelThresholdCurve;

	[SerializeField][Expandable(true)] List<Mission> m_DailyMission = new List<Mission>();
	[SerializeField][Expandable(true)] List<Mission> m_DoodlbeanMission;
	List<Mission> m_MissionPool = new List<Mission>();
	List<Mission> m_CompletedThisRun;
	/// <summary>
	/// A count of days since DateTime's zero point. Because it starts at 0, the first Update resets
	/// and saves the daily missions.
	/// </summary>
	int m_Day = 0;

	[SerializeField] int m_MaxConcurrentRares = 0;

	JSONBuilder m_JsonBuilder = new JSONBuilder (8192);

	int m_CurrentScore = -1;//Cached, because accessing via user is expensive
	public int CurrentScore
	{
		get {
			// -1 marks an unread cache. A missing setting gives 0, and a stored -1 would be
			// re-read on every access.
			if (m_CurrentScore == -1 && !User.Instance.GetSetting (SCORE_KEY, out m_CurrentScore))
				m_CurrentScore = 0;
			return m_CurrentScore;
		}
	}

	int m_CurrentLevel = -1;
	public int CurrentLevel
	{
		get {
			// Same sentinel scheme as CurrentScore, defaulting to level 1 when nothing is stored.
			if (m_CurrentLevel == -1 && !User.Instance.GetSetting (LEVEL_KEY, out m_CurrentLevel))
				m_CurrentLevel = 1;
			return m_CurrentLevel;
		}
	}

	public int PointsForCurrentLevel
	{
		get {
			// The curve maps level to a threshold that is truncated to int, so a curve value of
			// 150.7 gives 150.
			return (int)m_ScoreThresholdCurve.Evaluate ((float)CurrentLevel);
		}
	}

	public List<Mission> CurrentDailyMissions { get { return m_DailyMission; }}
	public List<Mission> CurrentDoodlbeanMissions { get { return m_DoodlbeanMission; }}

	#region Debug
	[HeaderAttribute("-- Debug --")]
	[SerializeField] bool m_TriggerSave = false;
	[SerializeField, Multiline] string m_SavedJson = null;
	[SerializeField] float m_RarePercent = 10;

	#endregion
	
	public void Start()
	{
		User.Instance.OnCloudDataDownloaded += OnCloudDataDownloaded;

		GetFromServer ();
	}

	public void GetFromServer()
	{
		LoadDailyMissions ();
		LoadStarChallenge ();
	}

	public void Update()
	{
		// Integer division by TicksPerDay gives a whole day count, so the reset runs once each
		// time the UTC day changes.
		if (FuzzNetTime.UtcNow.Ticks / TimeSpan.TicksPerDay > m_Day)
		{
			ResetDaily();
		}

		// Inspector toggle: ticking it forces both lists to save even mid-level, then it clears
		// itself.
		if(m_TriggerSave)
		{
			m_TriggerSave = false;
			SaveDailyMissions (true);
			SaveDoodlbeanChallenge (true);
		}
	}

	public void SaveMissions()
	{
		SaveDailyMissions ();
		SaveDoodlbeanChallenge ();
	}

	//won't load the current mission, we just want the saved data
	public List<Mission> LoadMissionList(string lPrefsKey)
	{
		// Returns null when the key is absent and an empty list when the stored string is empty.
		// Each list item is itself a JSON string, matching the double encoding that
		// SaveMissionList writes.
		string missionsJSON;
		if (User.Instance.GetSetting (lPrefsKey, out missionsJSON))
		{
			List<Mission> missions = new List<Mission> ();
			if (!String.IsNullOrEmpty (missionsJSON))
			{
				List<object> missionList = Json.Deserialize (missionsJSON) as List<object>;
				//Load in from data:
				for (int i = 0; i < missionList.Count; ++i)
				{
					Mission miss = new Mission ();
					miss.RestoreFromJSON (Json.Deserialize (missionList [i] as string) as Dictionary<string, object>);
					missions.Add (miss);
				}
			}
			return missions;
		}
		return null;
	}

	public void LoadMissionList(string lPrefsKey, List<Mission> lMissionList)
	{
		string missionsJSON;
		if (User.Instance.GetSetting (lPrefsKey, out missionsJSON))
		{
			if (!String.IsNullOrEmpty (missionsJSON))
			{
				List<object> missionList = Json.Deserialize (missionsJSON) as List<object>;
				//Load in from data:
				for (int i = 0; i < missionList.Count; ++i)
				{
					for (int j = 0; j < lMissionList.Count; ++j)
					{
						Dictionary<string, object> dict = Json.Deserialize (missionList [i] as string) as Dictionary<string, object>;
						// Saved entries are matched to existing missions by m_Name. Unmatched
						// entries are ignored, and only the first mission with a given name is
						// restored.
						if (dict.ContainsKey ("m_Name")  && lMissionList[j].m_Name == dict["m_Name"] as string)
						{
							lMissionList [j].RestoreFromJSON (dict);
							break;
						}
					}
				}
			}
		}
	}

	void SaveMissionList(string lPrefsKey, List<Mission> lMissionList, bool pForceInEndless = false)
	{
		// Nothing is saved during LevelGameplay unless forced, so progress made in a level waits
		// for a later save.
		if (!pForceInEndless && GameController.Instance.state == GameController.State.LevelGameplay)
			return;

		m_JsonBuilder.Clear ();

		List<string> jsonList = new List<string> ();

		for (int i = 0; i < lMissionList.Count; ++i)
		{
			// The shared builder is cleared for each mission so that each string holds only that
			// mission's parameters.
			m_JsonBuilder.Clear ();
			lMissionList [i].ParametersToJSON (m_JsonBuilder);
			jsonList.Add (m_JsonBuilder.ToString ());
		}

		User.Instance.SetSettingCloud(lPrefsKey, Json.Serialize(jsonList));
	}

	#region Persistence
	public void LoadDailyMissions()
	{
		LoadMissionList (DAILY_MISSON_LIST_KEY, m_DailyMission);
	}

	public void SaveDailyMissions(bool pForceInEndless = false)
	{
		SaveMissionList (DAILY_MISSON_LIST_KEY, m_DailyMission, pForceInEndless);
	}

	public void LoadStarChallenge()
	{
		LoadMissionList (DOODLBEAN_CHALLENGE_LIST_KEY, m_DoodlbeanMission);
	}

	public void SaveDoodlbeanChallenge(bool pForceInEndless = false)
	{
		SaveMissionList (DOODLBEAN_CHALLENGE_LIST_KEY, m_DoodlbeanMission, pForceInEndless);
	}

	/// <summary>
	/// Copies each user mission's parameters onto the first base mission with the same name. A null
	/// list on either side does nothing.
	/// </summary>
	void MergeUserData(List<Mission> lBase, List<Mission> lUser)
	{
		if (lUser != null && lBase != null)
		{
			for (int i = 0; i < lUser.Count; i++)
			{
				for (int j = 0; j < lBase.Count; ++j)
				{
					if (lBase[j].m_Name == lUser[i].m_Name)
					{
						lBase[j].CopyParameters (lUser[i]);
						break;
					}
				}
			}
		}
	}

	#endregion

	void ResetDaily()
	{
		m_Day = (int)(FuzzNetTime.UtcNow.Ticks / TimeSpan.TicksPerDay);
		for(int i = 0; i < m_DailyMission.Count; i++)
		{
			// Each daily mission is reset against the new day number before the list is saved. The
			// save is skipped if this happens during level gameplay.
			m_DailyMission [i].ResetMission(m_Day);
		}
		SaveDailyMissions ();
	}

	public void IncrementMissionScore(Mission.EObjectiveType type, int inc)
	{
		UpdateMissionList (m_DoodlbeanMission, type, inc);
		UpdateMissionList (m_DailyMission, type, inc);
	}

	void UpdateMissionList(List<Mission> lMissionList, Mission.EObjectiveType type, int inc)
	{
		for (int i = 0; i < lMissionList.Count; ++i)
		{
			if (lMissionList[i].m_ObjectiveType == type)
			{
				lMissionList [i].IncrementMissionScore (inc);
			}
		}
	}

	public void UsedPickup(string pickupType, int inc)
	{
		UpdatePickupMissionList (m_DoodlbeanMission, pickupType, inc);
		UpdatePickupMissionList (m_DailyMission, pickupType, inc);
	}

	void UpdatePickupMissionList(List<Mission> lMissionList, string pickupType, int inc)
	{
		for (int i = 0; i < lMissionList.Count; ++i)
		{
			// Only k_collectSpeficicPickup missions get the call, and pickupType is passed on to
			// them.
			if (lMissionList [i].m_ObjectiveType == Mission.EObjectiveType.k_collectSpeficicPickup)
			{
				lMissionList [i].UsedPickup (pickupType, inc);
			}
		}
	}

	public bool FailNoGoldRun()
	{
		return false;
	}
		
	internal void StartTimedMission(Mission.EObjectiveType type)
	{
	}

	internal void StopTimedMission(Mission.EObjectiveType type)
	{
	}

	internal void ResetTimedMission (Mission.EObjectiveType type)
	{
	}

	#region Toast

	/// <summary>
	/// Shows a progress toast for each of today's daily missions that is not complete yet.
	/// </summary>
	public void ToastCurrentProgress()
	{
		for (int i = 0; i < m_DailyMission.Count; i++)
		{
			if (!m_DailyMission [i].IsComplete ())
				m_DailyMission [i].PushToast ();
		}
	}



	#endregion


	public void AwardBonus(Mission lMission)
	{
		// Only Rare missions pay a bonus, and only the Coins and Gems kinds add m_BonusCount to a
		// currency setting. Other kinds pay nothing.
		if (lMission.m_MissionType == Mission.EMissionType.Rare)
		{
			switch (lMission.m_Bonus)
			{
			case Mission.EMissionBonus.Coins:
				User.Instance.IncrementSettingCloud ("Currency_Coins", lMission.m_BonusCount);
				break;
			case Mission.EMissionBonus.Gems:
				User.Instance.IncrementSettingCloud ("Currency_Gems", lMission.m_BonusCount);
				break;
			}
		}
	}

	public List <Mission> GetCompletedLastRun()
	{
		// A new empty list is returned while nothing is recorded, so adding to it does not change
		// m_CompletedThisRun.
		if (m_CompletedThisRun == null)
			return new List<Mission> ();
		return m_CompletedThisRun;
	}

	public int GetTotalCompleteMissions()
	{
		int count = 0;
		User.Instance.GetSetting (COMPLETE_COUNT_KEY, out count);
		return count;
	}

	public int SkipCost (Mission.EMissionType lType)
	{
		// The enum value indexes m_SkipTypeCost. With a two-entry array, type value 2 falls
		// outside it and costs 1.
		if ((int)lType < m_SkipTypeCost.Length)
			return m_SkipTypeCost [(int)lType];
		return 1;
	}

	public void OnCloudDataDownloaded()
	{
		//Null our cached data
		m_CurrentLevel = -1;
		// Resetting to -1 makes the next CurrentScore or CurrentLevel read fetch the downloaded
		// values, and the lists are then reloaded.
		m_CurrentScore = -1;

		GetFromServer ();
	}

	public bool UpdateUserLevel()
	{
		return false;
	}
}
