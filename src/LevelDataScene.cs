/*
 * Holds one level's serialized definition (ids, names, scene, rewards, shader settings, star tiers
 * and the link to the next level) and exposes the player's progress on it through a
 * UserLevelStatus. Every progress read goes through the lazy GetUserLevelStatus getter, so
 * whichever property or method runs first loads the saved status keyed by m_Id. SetLevelStatus
 * adds a run's currency and resources to the user's settings, merges the run's bit masks of stars,
 * beans, blue coins and exits into the status, keeps the best coins and score, and saves only when
 * something changed. SavePlayedLevel separately stores this level's id as LastLevelID, the setting
 * GeneratedTrackManager.GetLastLevelGUID reads back.
 */
using UnityEngine;
using System.Collections ;
using System.Collections.Generic ;
using AdvancedInspector ;

[AdvancedInspector]
public class LevelDataScene : MonoBehaviour 
{
	/// <summary>
	/// Sets which collectable phase a star tier refers to.
	/// </summary>
	public enum CollectablePhase
	{
		Day,
		Night,
		All,
		Finish,
		Doodlings
	}
	
	[SerializeField]
	string						m_Id ;
	[SerializeField] 
	string						m_LevelName;
	[SerializeField] 
	string						m_InternalName;		
	[SerializeField]
	int							m_CompleationCoins ;
	[SerializeField]
	int							m_UnlockStars ;
	[SerializeField]
	LevelType					m_LevelType ;

	/// <summary>
	/// The Restrict attribute fills this field's toolbox from RestrictSceneName.
	/// </summary>
	[SerializeField]
	[Descriptor("Level Scene")]
	[Restrict("RestrictSceneName", RestrictDisplay.Toolbox)]
	string						m_Level ;
	[SerializeField]
	string						m_ResourceDropRateBucket ;
	[SerializeField]
	StandardShaderSettings		m_DayShaderSettings ;
	[SerializeField]
	StandardShaderSettings		m_NightShaderSettings ;

	[SerializeField]
	int							m_CoinCount ;
	[SerializeField]
	int 						m_DoodleBeanCount;
	/// <summary>
	/// Serialized with the level asset, like the tier two stars.
	/// </summary>
	[SerializeField]
	CollectablePhase[]			m_TierOneStars ;
	[SerializeField]
	CollectablePhase[]			m_TierTwoStars ;
	
	[SerializeField]
	LevelDataScene				m_NextLevel ;
	
	[SerializeField]
	GameObject 					m_ThumbnailPrefab;

	
	/// <summary>
	/// Not serialized; it is created on first use by GetUserLevelStatus and reused afterwards, so
	/// saved progress is read once per instance.
	/// </summary>
	UserLevelStatus				m_UserLevelStatus ;
	
	/// <summary>
	/// Scene restriction list for the inspector toolbox; it is always empty.
	/// </summary>
	System.Collections.IList RestrictSceneName() { return new List<string>(); }

	public string GUID { get{ return m_Id; } }

	public LevelDataScene NextLevel
	{
		get {return m_NextLevel;}
	}

	public int CompleationCoins { get{ return m_CompleationCoins; } }
	public int UnlockStars { get{ return m_UnlockStars; } }
	public int UserStarsCount { get { return GetUserLevelStatus.StarCount(); } }
	/// <summary>
	/// Returns the stored field as it is, while UserStarsCount asks the status to count.
	/// </summary>
	public int UserStars { get{ return GetUserLevelStatus.m_StarCompleation; } }
	public int UserBlueCoins{ get{ return GetUserLevelStatus.m_BlueCoinCompleation; } }
	public int UserBlueCoinCount { get { return GetUserLevelStatus.BlueCoinCount(); } }
	public int UserDoodleBeans{ get{ return GetUserLevelStatus.m_DoodleBeanCompleation; } }
	public int UserDoodleBeansCount { get { return GetUserLevelStatus.DoodleBeanCount(); } }
	public int ExitsComplete { get{ return GetUserLevelStatus.m_ExitsCompleation; } }
	
	
	public int UserTotalCoins
	{
		get
		{
			int lValue = 0 ;
			// Reads the global coin balance shared by all levels, not the coins collected in this
			// level.
			User.Instance.GetSetting( "Currency_Coins" , out lValue);
			return lValue;
		}
	}
	
	
	
	/// <summary>
	/// Loads lazily on first access; with an empty id it starts from a blank status that is never
	/// loaded.
	/// </summary>
	UserLevelStatus	GetUserLevelStatus
	{
		get {
			if( m_UserLevelStatus == null ) { 
				m_UserLevelStatus = new UserLevelStatus() ;
				if( !string.IsNullOrEmpty(m_Id) )
					m_UserLevelStatus.Load( m_Id ) ;   }
			
			return m_UserLevelStatus ;
		}
	}
	
	public int TotalStars {
		get {
			// Counts configured tier entries, not stars earned: two tier-one phases and one
			// tier-two phase give 3.
			return m_TierOneStars.Length + m_TierTwoStars.Length;
		}
	}
	public string LevelName { get { return m_LevelName ; } }
	public string InternalName { get { return m_InternalName ; } }


	
	public string SceneName { get { return m_Level ; } }
	public bool Completed { get { return GetUserLevelStatus.Completed; } }
	
	public LevelType LevelType { get { return m_LevelType ; } }
	

	/// <summary>
	/// Three or more stars gives tier 1, anything less gives tier 0.
	/// </summary>
	public int StarTier {
		get {
			// Uses the counted stars, so a player with 2 stars gets tier 0 and one with 4 gets
			// tier 1.
			if( UserStarsCount >= 3 ) { return 1 ; }
			return 0 ;
		}
	}
	

	public string ResourceDropRateBucket { get { return m_ResourceDropRateBucket ; } }
	

	public int CoinCount { get { return m_CoinCount ; } }
	public int DoodleBeanCount { get { return m_DoodleBeanCount; } }
	
	public CollectablePhase[] TierOneStars { get { return m_TierOneStars ; } }
	public CollectablePhase[] TierTwoStars { get { return m_TierTwoStars ; } }
	
	public GameObject ThumbnailPrefab { get { return m_ThumbnailPrefab; } }

	// The saving proceedure is sound but the information flow is astonishingly complicated...
	public UserLevelStatus SetLevelStatus( int lCollectedCoins, int lCollectedBlueCoins, int lBlueCoinsRaw, int lScore, int lStars, int lExits, int lDoodleBeeansRaw, int lResource1, int lResource2, int lResource3 ) 
	{
		// Forces the lazy load first, so the merge below starts from saved progress rather than a
		// blank status.
		m_UserLevelStatus = GetUserLevelStatus;
		// These increments run before any change check, so they apply on every call even when
		// nothing new is saved for the level.
		User.Instance.IncrementSettingCloud("Currency_Coins", lCollectedCoins ) ;
		User.Instance.IncrementSettingCloud("Currency_Gems", lCollectedBlueCoins ) ;
		User.Instance.IncrementSettingCloud("Resource1", lResource1 ) ;
		User.Instance.IncrementSettingCloud("Resource2", lResource2 ) ;
		User.Instance.IncrementSettingCloud("Resource3", lResource3 ) ;

		// Set by any newly completed flag or new record; it alone decides whether the status is
		// written.
		bool lGoodToSave = false ;
		
		// Each bit is one flag; stars and exits use 8 bits, beans and blue coins 16. For example
		// lStars 5 (binary 101) marks stars 0 and 2.
		for( int lIndex = 0; lIndex < 8; lIndex ++ ) {
			if( ( lStars & ( 1 << lIndex ) ) != 0 && !m_UserLevelStatus.GetStarComplete( lIndex ) )
			{
				lGoodToSave = true ;
				m_UserLevelStatus.SetStarComplete( lIndex ) ;
			}
		}
		
		for( int lIndex = 0; lIndex < 16; lIndex ++ ) {
			// Bits already marked complete are skipped and do not trigger a save; lDoodleBeeansRaw
			// 6 (binary 110) newly marks beans 1 and 2 only if they were unset.
			if( ( lDoodleBeeansRaw & ( 1 << lIndex ) ) != 0 && !m_UserLevelStatus.GetDoodleBeanComplete( lIndex ) )
			{
				lGoodToSave = true ;
				m_UserLevelStatus.SetDoodleBeanComplete( lIndex ) ;
			}
		}
		
		for( int lIndex = 0; lIndex < 16; lIndex ++ ) {
			if( ( lBlueCoinsRaw & ( 1 << lIndex ) ) != 0 && !m_UserLevelStatus.GetBlueCoinComplete( lIndex ) )
			{
				lGoodToSave = true ;
				m_UserLevelStatus.SetBlueCoinComplete( lIndex ) ;
			}
		}
		
		for( int lIndex = 0; lIndex < 8; lIndex ++ ) {
			if( ( lExits & ( 1 << lIndex ) ) != 0 && !m_UserLevelStatus.GetExitComplete( lIndex ) )
			{
				lGoodToSave = true ;
				m_UserLevelStatus.SetExitComplete( lIndex ) ; }
		}
		
		// Only a new best coin count or score is kept, so a worse run never lowers the record.
		if( lCollectedCoins > m_UserLevelStatus.m_CoinCollection )
		{
			m_UserLevelStatus.m_CoinCollection = lCollectedCoins ;
			lGoodToSave = true ;
		}
		
		if( lScore > m_UserLevelStatus.m_Score )
		{
			m_UserLevelStatus.m_Score = lScore ;
			lGoodToSave = true ;
		}
		
		
		// The status is returned whether or not it was saved, so the caller always sees the merged
		// values.
		if( lGoodToSave )
			m_UserLevelStatus.Save( m_Id ) ;
			
			return m_UserLevelStatus ;
	}
	
	
	// This SHOULD be done when the player completes a level.
	public void SavePlayedLevel()
	{
		User.Instance.SetSetting( "LastLevelID" , m_Id );
	}

	
	public int GetCoins() {
		// Like the other getters below, this goes through the lazy property, so calling it can
		// trigger the first load.
		return GetUserLevelStatus.GetCoins() ;
	}
	
	public int GetScore() {
		return GetUserLevelStatus.GetScore() ;
	}
	
	public bool GetStarComplete( int lIndex ) {
		return GetUserLevelStatus.GetStarComplete( lIndex ) ;
	}

	public int GetStars() {
		return GetUserLevelStatus.GetStars() ;
	}
	
	public bool GetDoodleBeanComplete( int lIndex ) {
		return GetUserLevelStatus.GetDoodleBeanComplete( lIndex ) ;
	}
	
	public bool GetBlueCoinComplete( int lIndex ) {
		return GetUserLevelStatus.GetBlueCoinComplete( lIndex ) ;
	}
	
	public bool GetExitComplete( int lIndex ) {
		return GetUserLevelStatus.GetExitComplete( lIndex ) ;
	}
	

	public StandardShaderSettings DaySettings { get { return m_DayShaderSettings; } }
	public StandardShaderSettings NightSettings { get { return m_NightShaderSettings; } }
}
