/*
 * Wraps Unity's Social API for sign-in, achievement progress and leaderboard scores, mapping
 * inspector-set friendly names to platform IDs. SignIn starts a coroutine that authenticates, and
 * OnAuthCB stores the result in the user's "GameCenter" setting, loads achievements on success and
 * fires the caller's callback. Social reporting and UI calls are skipped unless m_Loggedin is
 * true, so calls made before authentication finishes are dropped, not queued. Name lookups scan
 * the inspector arrays in order and return the first match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using EvneDor.MiderelTrollRace2;

public class FFAchievementManager : SingletonMonoBehaviour<FFAchievementManager>
{
	/// <summary>
	/// Inspector entry mapping m_Name, the name callers pass, to the platform achievement m_ID;
	/// m_Count and m_CountScale turn a running count into a percentage.
	/// </summary>
	[System.Serializable]
	public class FAchievement
	{
	    public string m_Name = string.Empty;
	    public string m_ID = string.Empty;
	    public string m_LocalisationID = string.Empty;
		public int m_Count = 0;
		public int m_CountScale = 1;
	}

	[System.Serializable]
	public class FLeaderboard
	{
	    public string m_Name = string.Empty;
	    public string m_ID = string.Empty;
	    public string m_LocalisationID = string.Empty;
	}

	public FAchievement[]	m_Achievements;
	public FLeaderboard[]	m_Leaderboards;

	public bool LoggedIn { get { return m_Loggedin; } }
	public bool IsLoggingIn { get { return m_LoggingIn; } }

	public delegate void AchievmentCallback(bool lResult);

	/// <summary>
	/// Integer codes from the Play services availability check are cast straight into this enum, so
	/// each value must equal the matching code.
	/// </summary>
	private enum PlayGamesInstallState
	{
		INVALID_PLATFORM = -1,
		SUCCESS, 
		SERVICE_MISSING, 
		SERVICE_UPDATE_REQUIRED,
		SERVICE_DISABLED,
		SERVICE_INVALID = 9,
		SERVICE_UPDATING = 18,
	}
	
	private bool								    m_Loggedin = false;
	private bool									m_LoggingIn = false;
	private IAchievement[]							m_AchievementList = null;
	private Dictionary<string, IScore[]>			m_ScoreList = null;
	/// <summary>
	/// Holds the SignIn caller's callback until OnAuthCB invokes and clears it.
	/// </summary>
	private AchievmentCallback						m_Callback;

	/// <summary>
	/// Starts the platform sign-in, which calls lCallback with its result; false when one is
	/// already under way.
	/// </summary>
	public bool SignIn(AchievmentCallback lCallback)
	{
		// m_LoggingIn stays true from the coroutine start until OnAuthCB, so a second SignIn in
		// that window returns false and its callback is never called.
		if (m_LoggingIn)
			return false;
		StartCoroutine(SignInDelay(lCallback, 0f));
		return true;
	}
	
	IEnumerator SignInDelay(AchievmentCallback lCallback, float lWaitSeconds)
	{
		m_Callback = lCallback;
		m_LoggingIn = true;
		// Even with the zero delay SignIn passes, yielding suspends the coroutine, so Authenticate
		// never runs inside the SignIn call itself.
		yield return new WaitForSeconds(lWaitSeconds);
		Social.localUser.Authenticate(OnAuthCB);
	}

	/// <summary>
	/// Stops reporting, and stores the choice so the next launch does not sign in again.
	/// </summary>
	public void SignOut()
	{
		m_Loggedin = false;
		SingletonMonoBehaviour<User>.Instance.SetSetting("GameCenter", false);
	}

	private void OnAuthCB(bool lResult)
	{
		// Cleared before the callback runs, so the callback may call SignIn again.
		m_LoggingIn = false;
		SingletonMonoBehaviour<User>.Instance.SetSetting("GameCenter", lResult);
		
		m_Loggedin = lResult;
		
		// Achievements load only after a successful sign-in; OnLoadAC stores them.
		if (m_Loggedin)
			Social.LoadAchievements(OnLoadAC);
		if (m_Callback != null)
		{
			m_Callback(lResult);
			// Cleared after the call, so each SignIn's callback fires at most once.
			m_Callback = null;
		}

		DebugLog(string.Format("Got Login Response: {0}", lResult.ToString()));
	}

	public void OnLoadAC(IAchievement[] achievements)
	{
		m_AchievementList = achievements;
		DebugLog(string.Format("Loaded Achievements: {0}", achievements.Length.ToString()));
	}

	public void OnLoadLB(IScore[] lScoreList)
	{
		if (m_ScoreList == null)
			m_ScoreList = new Dictionary<string, IScore[]>();
		m_ScoreList.Add(m_Leaderboards[0].m_Name, lScoreList);
	}

	public void CompleteChallenge(string lChallenge)
	{
		if (m_Loggedin == true && string.IsNullOrEmpty(lChallenge) == false)
		{
			DebugLog(lChallenge);
			FAchievement lAchievement = GetAchievement(lChallenge);
			if (lAchievement != null)
				Social.ReportProgress(lAchievement.m_ID, 100.0, OnUnlockAC);
			else
				Debug.LogError("Connot find Achievement " + lChallenge);
		}
	}

	public void CompleteChallenge(string lChallenge, int lCurrent)
	{
		if (m_Loggedin == true && string.IsNullOrEmpty(lChallenge) == false)
		{
			FAchievement lAchievement = GetAchievement(lChallenge);
			if (lAchievement != null)
			{
				// Percentage of m_Count, divided by m_CountScale: with m_Count 10, m_CountScale 1
				// and lCurrent 4, (100/10)*4/1 = 40; with m_CountScale 2 the same count gives 20.
				double lProgress = ( (100.0f / (float)lAchievement.m_Count) * lCurrent) / lAchievement.m_CountScale;
				Social.ReportProgress(lAchievement.m_ID, lProgress, OnUnlockAC);
			}
			else
				Debug.LogError("Connot find Achievement " + lChallenge);
		}
	}

	/// <summary>
	/// Adds one to the named cloud setting and reports the returned count against three
	/// achievements made by filling {0} in lChallengeString with 1, 2 and 3, so they share one
	/// counter and each is judged against its own m_Count.
	/// </summary>
	public void CompleteChallengeTriple(string lSetting, string lChallengeString)
	{
		// The setting is incremented even when not signed in, since only CompleteChallenge checks
		// m_Loggedin.
		int lCounter = SingletonMonoBehaviour<User>.Instance.IncrementSettingCloud(lSetting, 1);
		CompleteChallenge(string.Format(lChallengeString, "1"), lCounter);
		CompleteChallenge(string.Format(lChallengeString, "2"), lCounter);
		CompleteChallenge(string.Format(lChallengeString, "3"), lCounter);
	}

	/// <summary>
	/// Same three-way reporting with a count the caller already holds; no setting is changed.
	/// </summary>
	public void CompleteChallengeTriple(int lCounter, string lChallengeString)
	{
		CompleteChallenge(string.Format(lChallengeString, "1"), lCounter);
		CompleteChallenge(string.Format(lChallengeString, "2"), lCounter);
		CompleteChallenge(string.Format(lChallengeString, "3"), lCounter);
	}

	private IAchievement GetIAchievement(string lChallenge)
	{
		for ( int i = 0; i < m_AchievementList.Length; i++ )
		{
			if ( m_AchievementList[i].id == lChallenge )
				return m_AchievementList[i];
		}
		return null;
	}

	/// <summary>
	/// Matches on m_Name, not m_ID; returns null when absent, which callers log as an error.
	/// </summary>
	private FAchievement GetAchievement(string lChallenge)
	{
		for ( int i = 0; i < m_Achievements.Length; i++ )
		{
			if ( m_Achievements[i].m_Name == lChallenge )
				return m_Achievements[i];
		}
		return null;
	}

	public void OnUnlockAC(bool lResult)
	{
		DebugLog(string.Format("OnUnlockAC {0}", lResult.ToString()));
	}

	public void ShowAchievements()
	{
		if (m_Loggedin == true)
			Social.ShowAchievementsUI();
	}

	public void ShowLeaderboards()
	{
		if (m_Loggedin == true)
			Social.ShowLeaderboardUI();
	}

	public void UpdateLeaderboard(string lName, int lScore)
	{
		if (m_Loggedin == false)
			return;
		
		FLeaderboard lLeaderboard = GetLeaderboard(lName);
		if (lLeaderboard != null)
			Social.ReportScore(lScore, lLeaderboard.m_ID, OnUnlockAC);
		else
			Debug.LogError("Connot find Leaderboard " + lName);
	}

	private FLeaderboard GetLeaderboard(string lName)
	{
		for (int i = 0; i < m_Leaderboards.Length; i++)
		{
			if (m_Leaderboards[i].m_Name == lName)
				return m_Leaderboards[i];
		}
		return null;
	}

	public string GetName()
	{
		// Returns "Guest" instead of the platform user name when not signed in.
		return m_Loggedin ? Social.localUser.userName : "Guest";
	}
	
	public string GetLeaderboardId(EvneDor.MiderelTrollRace2.LeaderboardOverride.LeaderboardType lLeaderboardType)
	{
		// The enum member's name is the lookup key, so m_Name entries must spell LeaderboardType
		// names exactly; null is returned and logged when none matches.
		string lLeaderboardFriendlyName = lLeaderboardType.ToString();
		for ( int i = 0; i < m_Leaderboards.Length; i++ )
		{
			if ( m_Leaderboards[i].m_Name == lLeaderboardFriendlyName )
				return m_Leaderboards[ i ].m_ID;
		}

		Debug.LogError("[Achievement]Could not find leaderboard with friendly name '" + lLeaderboardFriendlyName + "'.");
		return null;
	}

	public void DebugLog(string lLog)
	{
		MoonBug.Log(string.Format("[Achievment]{0}", lLog));
	}

	/// <summary>
	/// Asks Google Play services through JNI for its availability code on the current Android
	/// activity and casts it to PlayGamesInstallState.
	/// </summary>
	private PlayGamesInstallState playServicesInstallState()
	{
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject playerActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass jClassResult = new AndroidJavaClass( "com.google.android.gms.common.GooglePlayServicesUtil");
		int resultCode = jClassResult.CallStatic<int>("isGooglePlayServicesAvailable", playerActivity);
		return (PlayGamesInstallState)resultCode;
	}
}
