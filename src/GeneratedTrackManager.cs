/*
 * Loads a level scene additively, tracks which row of the level the player stands on, and hands
 * pooled objects back to their pools. SetLevelScene stores the level, and StartGeneratedTrack sets
 * day or night lighting and runs LoadLevel_Coroutine. That coroutine waits for the scene, records
 * its collectables root, then runs FinishLevelLoad to fire the caller's callback and raise
 * LevelLoaded. Rows register into m_RowDataStore grouped by depth along z. FindRowIndex picks the
 * starting row after loading, and IncrementRow moves the current and next rows as the player
 * lands. EndGeneratedTrack clears the rows, sends ReturnToPool through the level's root objects
 * and unloads the scene.
 */
using UnityEngine;
using AdvancedInspector;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement ;
using System.Linq;

[AdvancedInspector.AdvancedInspector, ExecuteInEditMode]
public class GeneratedTrackManager : SingletonMonoBehaviour<GeneratedTrackManager> {

	[Group("Pool Storeage", 1), Expandable(false)]
	public Transform m_StoreTransform;
	[Group("Pool Storeage"), Expandable( false )]
	public Transform m_ActiveTransform;

	public float m_ArcDistance = 18f ;

	[Collection( typeof(eArcType))]
	public PrecalculateArc[]		m_PrecalculateArcs;

	public delegate void LoadCallback() ;

	LevelManagerNamespace.LevelField	m_LevelField ;
	bool								m_LevelLoaded ;	
	RowData								m_RowCurrent ;
	RowData								m_RowNext ;
	/// <summary>
	/// Keyed by GameObject instance ID; each entry remembers which pool issued the object so
	/// ReturnPooledObject can give it back to that pool.
	/// </summary>
	Dictionary<int, PooledObject>		m_ActivePooledObjects		= new Dictionary<int, PooledObject>();
	GameObject							m_CollectablesGOStore;
	/// <summary>
	/// Rows grouped by depth: the key is (int)(z / 18), and each list holds the RowData registered
	/// at that depth, one per branch, in registration order.
	/// </summary>
	Dictionary<int, List<RowData>>      m_RowDataStore = new Dictionary<int, List<RowData>>();
    int                                 m_DoodleBeansInLevel;
	bool								m_Day ;

	/// <summary>
	/// These detail arrays are read from ThemeManager on every access, so they follow whatever
	/// theme it holds at the time.
	/// </summary>
	public PlatformDetails[]  PlatformDetails
	{
		get { return ThemeManager.Instance.PlatformDetails; }
	}

	public ObjectDetails[]  ObjectDetails
	{
		get { return ThemeManager.Instance.ObjectDetails; }
	}

	public ObjectDetails[]  CollectableDetails
	{
		get { return ThemeManager.Instance.CollectableDetails; }
	}

	public ObjectDetails[]  EnemyDetails
	{
		get { return ThemeManager.Instance.EnemyDetails; }
	}


	class PooledObject {
		public AssetPool m_Pool ;
		public AssetToken m_Object ;
		public PlatformDetails m_PlatformDetails ;
	}
	
	public RowData RowCurrent { get { return m_RowCurrent ; } }
	/// <summary>
	/// Reads 0 until IncrementRow or FindRowIndex has set a current row.
	/// </summary>
	public int RowCurrentIndex { get { return (m_RowCurrent != null  ? m_RowCurrent.RowIndex : 0); } }
	public RowData RowNext { get { return m_RowNext ; } }
	public LevelManagerNamespace.LevelField CurrentLevelField { get{ return m_LevelField; } }
	public bool LevelLoaded { get{return m_LevelLoaded;} }
	public bool Day { get { return m_Day; } }
	public GameObject CollectablesGO { get{ return m_CollectablesGOStore; } }
	

	void Start() {
		// The class also runs in edit mode, so pool setup is skipped unless the game is playing.
		if( !Application.isPlaying ) {
			return;
		}
		
		if( m_StoreTransform == null ) 
			m_StoreTransform = transform ;
		if( m_ActiveTransform == null ) 
			m_ActiveTransform = transform ;

		// Both transforms default to this object, and the store is emptied before the pools are
		// built.
		Generic.DestroyChildren( m_StoreTransform );

		CreateThemePools();
	}

	void CreateThemePools() {

	}
		
	/// <summary>
	/// Returns false and leaves the object as it is when its instance ID is not in the active
	/// dictionary.
	/// </summary>
	public bool ReturnPooledObject( GameObject lPlatform )
	{
		// drop platform into the pool...
		if( m_ActivePooledObjects.ContainsKey( lPlatform.GetInstanceID() ) ) {
			PooledObject lPooledObject = m_ActivePooledObjects[ lPlatform.GetInstanceID() ] ;
			// The entry is removed before the object goes back, so a second call with the same
			// object returns false.
			m_ActivePooledObjects.Remove( lPlatform.GetInstanceID() ) ;
			lPooledObject.m_Pool.Return( lPooledObject.m_Object ) ;
			return true ;
		}
		return false ; 
	}

	/// <summary>
	/// Climbs from the given object through its parents until one is tagged PlatformReference, then
	/// looks up that reference's type name in the theme. An untagged root, or a tagged object
	/// without the component, gives null.
	/// </summary>
	public PlatformDetails FindPooledObject( GameObject lPlatform ) {

		// if its a platform reference then lets check what the properties are
		if( lPlatform.CompareTag( "PlatformReference" ) ) {
			PlatformReference lPlatformReference = lPlatform.GetComponent<PlatformReference>();
			if( lPlatformReference != null )
				return ThemeManager.Instance.GetPlatformByName( lPlatformReference.ReferencedTypeName );  
		}
		else if( lPlatform.transform.parent != null )
			return FindPooledObject( lPlatform.transform.parent.gameObject ) ;
		return null ;
	}
	
	/// <summary>
	/// Walks the children from last to first; a child not registered in the active
	/// dictionary stays put.
	/// </summary>
	public void ReturnAllPooledObject() {
		// Counting down keeps the remaining indices valid if returning a child detaches it from
		// the active transform.
		for( int lChildIndex = m_ActiveTransform.childCount - 1; lChildIndex >= 0; --lChildIndex )
		{
			ReturnPooledObject( m_ActiveTransform.GetChild(lChildIndex).gameObject ) ;
		}
	}

	void BrodcastReturnToPool(string lGameObjectName)
	{
		// A name starting with a slash matches only root objects; DontRequireReceiver keeps
		// children without a ReturnToPool handler from raising an error.
		GameObject lGo = GameObject.Find( lGameObjectName );
		if( lGo != null ) {
			lGo.BroadcastMessage( "ReturnToPool", SendMessageOptions.DontRequireReceiver ) ;
		}
	}


    public int GetDoodleBeansInLevel { get { return m_DoodleBeansInLevel; } }

	#region TESTING

	public void SetLevelScene( LevelManagerNamespace.LevelField lLevel ) {
		m_LevelField = lLevel ;
	}

	public string GetLastLevelGUID()
	{
		string lLastLevelUUID = string.Empty;

		User.Instance.GetSetting("LastLevelID", out lLastLevelUUID);
		return lLastLevelUUID;
	}

	/// <summary>
	/// Does nothing when no level has been set: LevelLoaded stays false and the callback never
	/// runs.
	/// </summary>
	public void StartGeneratedTrack(bool lDay, LoadCallback lLoadCallback ) {

		// Timer 0 spans the scene load, timer 1 the work after it, and timer 2 the whole start.
		MoonBug.StartTimer( 0 ) ;	
		MoonBug.StartTimer( 2 ) ;	

		m_LevelLoaded = false;

		SingletonMonoBehaviour<PlayerController>.Instance.SetPositionAndOrientation( new Vector3( 0,1,0 ) );

		if( m_LevelField != null ) {
			m_Day = !m_LevelField.Meta.IsNightLevel ;
			StandardShaderSettings lShaderSettings = m_Day ? m_LevelField.Meta.LightingDay : m_LevelField.Meta.LightingNight ;
			// A missing lighting setting is logged, but the level still loads with whatever
			// settings the shader controller already has.
			if( lShaderSettings == null ) {
				Debug.LogError( "[GeneratedTrackManager] Missing Day/Night settings for level" ) ;
			}
			else
				StandardShaderController.Instance.Settings = lShaderSettings ;
			// Started by name, so the string must match the coroutine method's name exactly.
			StartCoroutine("LoadLevel_Coroutine", lLoadCallback );			
		}		
	}

	IEnumerator LoadTestLevel_Coroutine( LoadCallback lLoadCallback )
	{
		// lets give it a few frames to sort itself out
		for( int lCount = 0; lCount < 3; lCount++ )
			yield return null;

		if( GameController.Instance != null && GameController.Instance.IsLevelTest )
			yield return FinishLevelLoad( lLoadCallback ) ;
	}


	IEnumerator LoadLevel_Coroutine( LoadCallback lLoadCallback )
	{
		AsyncOperation lAsyncOperation = SceneManager.LoadSceneAsync( m_LevelField.Path, LoadSceneMode.Additive ) ;
		// wait until we are done
		while( !lAsyncOperation.isDone )
			yield return null;

		MoonBug.EndTimer( 0 ) ;	
		MoonBug.StartTimer( 1 ) ;		

		// The loaded scene is found by file name without folder or extension; for example, a path
		// ending in L1.unity gives L1.
		string lLevelName = Path.GetFileNameWithoutExtension(  m_LevelField.Path );
		for( int lRootObjIndex=0; lRootObjIndex < SceneManager.GetSceneByName(lLevelName).GetRootGameObjects().Length; ++lRootObjIndex )
		{
			GameObject lGo = SceneManager.GetSceneByName(lLevelName).GetRootGameObjects()[lRootObjIndex];

			// If several of these roots exist, the last one in root order is the one kept.
			switch( lGo.name )
				{
				case "CollectablesDay":
				case "CollectablesNight":
				case "Collectables":
					m_CollectablesGOStore = lGo;
					break;
				}
		}


		yield return FinishLevelLoad( lLoadCallback ) ;

		MoonBug.EndTimer( 1 ) ;	
		MoonBug.EndTimer( 2 ) ;		
	}	

	/// <summary>
	/// The callback runs before LevelLoaded turns true. LevelLoaded is set two frames later, with a
	/// forced garbage collection between them.
	/// </summary>
	IEnumerator FinishLevelLoad( LoadCallback lLoadCallback ) {

		if( lLoadCallback != null )
			lLoadCallback() ;	

		yield return null;

		System.GC.Collect();

		yield return null;
		
		m_LevelLoaded = true;
	} 

	#endregion

	public void EndGeneratedTrack() {

		m_RowDataStore.Clear();

		ProjectileManager.Instance.CLearAll();
		PaintManager.Instance.CLearAll();

		if( m_LevelField != null && m_LevelField != null ) {	

			// Objects are sent back to their pools while the scene is still loaded, before the
			// unload is requested.
			BrodcastReturnToPool( "/Level Data" );
			BrodcastReturnToPool( "/Decorations" );
			BrodcastReturnToPool( "/Collectables" );
			BrodcastReturnToPool( "/Enemies" );
			

			string lLevelName = Path.GetFileNameWithoutExtension(  m_LevelField.Path );
			// The unload is asynchronous and not awaited, so LevelLoaded reads false before the
			// scene is actually gone.
			SceneManager.UnloadSceneAsync( lLevelName ) ;	
		}		
		m_LevelLoaded = false;	
		
		System.GC.Collect();
	}


	/// <summary>
	/// Needs the level loaded, since Find returns null when no root named Level Data exists. The
	/// message uses the default option, which reports an error when nothing handles Flip.
	/// </summary>
	public void FlipPlatforms() {
		GameObject.Find( "/Level Data" ).BroadcastMessage( "Flip" ) ;
	}
	
	public void RegisterRow(Vector3 lPosition, int lBranchIndex, string lBranchDescription, int lInstanceID, bool lIsPrimary, GameObject lInstance)
	{
		// Depth bucket by truncation toward zero: z = 40 gives 2.2, so row 2, and z = -5 gives row
		// 0. FindRowInstance and FindRowIndex divide by the same 18, so all three must agree.
		var lRowIndex = (int) (lPosition.z/18f);
		if (!m_RowDataStore.ContainsKey(lRowIndex)) {
			m_RowDataStore.Add(lRowIndex, new List<RowData>());
		}

		m_RowDataStore[lRowIndex].Add(new RowData(lPosition.z, lPosition.y, lBranchIndex, lBranchDescription, lInstanceID, lIsPrimary, lInstance));
	}
	
	public void IncrementRow(GameObject lGameObject , float lZDistance, int lIncrement)
	{
		// The row comes from the landed object's nearest BaseRow (itself or a parent) together
		// with the given z distance. lIncrement says how many rows ahead the next row lies.
		BaseRow lBaseRow = lGameObject.GetComponentInParent<BaseRow>();
		if (lBaseRow != null)
		{
			m_RowCurrent = FindRowInstance(lBaseRow, lZDistance);
			if ( m_RowCurrent != null )
				m_RowNext = GetNextRow(m_RowCurrent , lIncrement );
			else
				Debug.Log ("Platform Landed - BAD ( No Current row )");
		}
		else
			Debug.Log ("Platform Landed - BAD ( No BaseRow )");
	}
	
	private RowData GetNextRow(RowData lCurrentRowData, int lIncrement)
	{
		// The row at RowIndex + lIncrement must already be registered, since the dictionary
		// indexer is used directly.
		int lIndex = lCurrentRowData.RowIndex + lIncrement;
		List<RowData> lRowDatas = m_RowDataStore[lIndex];
		RowData lPrimary = lRowDatas[0];

		// Picks the first entry on the same branch, failing that the last primary entry, failing
		// that the first entry. For example, [branch 0 primary, branch 1] with current branch 2
		// gives the branch 0 entry.
		for (int i = 0; i < lRowDatas.Count; ++i)
		{
			if (lRowDatas[i].m_BranchIndex == lCurrentRowData.m_BranchIndex) {
				return lRowDatas[i];
				}
			if (lRowDatas[i].m_Primary) {
				lPrimary = lRowDatas[i];
				}
		}
		
		return lPrimary;
	}
	

	private RowData FindRowInstance(BaseRow lBaseRow, float lZDistance)
	{
		var lRowIndex = (int) (lZDistance/18f);
		if (m_RowDataStore.ContainsKey(lRowIndex))
		{
			for (int i = 0; i < m_RowDataStore[lRowIndex].Count; ++i)
			{
				// The first entry matching either the row object's instance ID or its branch index
				// wins; a depth with no entries gives null.
				if ((m_RowDataStore[lRowIndex][i].m_InstanceID == lBaseRow.gameObject.GetInstanceID()) ||
				    (m_RowDataStore[lRowIndex][i].m_BranchIndex == lBaseRow.BranchIndex))
					return m_RowDataStore[lRowIndex][i];
			}		
		}
		return null ;
	}
	
	
	
	
	// after loading remember to Find the starting position
	public void FindRowIndex(Vector3 lPosition) {
		
		// Among the rows at this depth, the one owning the Checkpoint platform nearest to
		// lPosition becomes current.
		var lRowIndex = (int) (lPosition.z/18f);
		if (m_RowDataStore.ContainsKey(lRowIndex))
		{
			List<RowData> lRowDatas = m_RowDataStore[lRowIndex];

			// LINQ
			m_RowCurrent = null;
			float distance = 0 ;
			for (int i = 0; i < lRowDatas.Count; ++i) {
				RowData lNewRowData = lRowDatas[i];
				PlatformReference[] lPlatformReferences = lNewRowData.m_Instance.GetComponentsInChildren<PlatformReference>().Where( p => p.Details != null && (p.Details as PlatformDetails).m_PlatformProperty == ePlatformProperty.Checkpoint).ToArray() ;
				foreach( PlatformReference lPlatformReference in lPlatformReferences ) {
					float d = Vector3.Distance( lPosition, lPlatformReference.transform.position ) ;
					// The null test means the first checkpoint is always taken, so a distance
					// starting at 0 does not block it.
					if( m_RowCurrent == null || d < distance ) {
						m_RowCurrent = lNewRowData ;
						distance = d ;
					}
				}
			}
			if( m_RowCurrent == null ) {
				// if no checkpoints proceed as before
				m_RowCurrent = m_RowDataStore[lRowIndex][0];
			}

		}
		else
		{
			// An unregistered depth falls back to the first row at depth 0, which must then exist.
			m_RowCurrent = m_RowDataStore[0][0];
		}
		
		if ( m_RowCurrent != null )
			m_RowNext = GetNextRow(m_RowCurrent, 1);
		else
		 	Debug.Log ("Platform Landed - BAD ( No Current row )");

	}
	
	
	
	/// <summary>
	/// These lookups forward straight to ThemeManager by name.
	/// </summary>
	public PlatformDetails GetPlatform(string lPlatformName)
	{
		return ThemeManager.Instance.GetPlatformByName( lPlatformName ); 
	}
	
	public ObjectDetails GetObject(string lObjectName)
	{
		return ThemeManager.Instance.GetObjectByName( lObjectName ); 
	}
}
