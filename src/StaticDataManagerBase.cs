/*
 * Loads one collection of static game data, held as a JSON wrapper with an app version and
 * timestamp around a REP cache. Initialize reads the built-in copy from Resources and the copy
 * stored in user settings under the Collection key. It keeps the stored copy only when it has the
 * same AppVersion and an equal or newer Timestamp, and otherwise writes the built-in copy back.
 * BeginUpdateFromGS then asks GameSparks for newer data; any data returned replaces the current
 * data and is stored. Each outcome ends in InitializeManager, which initializes the cache and runs
 * the waiting callback.
 */
using System;
using UnityEngine;
using ZenveVio;
using ZenveVio.FullSerializer;


public abstract class StaticDataManagerBase<T, REP> : ZenveVio.Singleton<T>, ISerializationCallbackReceiver where T : StaticDataManagerBase<T, REP> where REP : IInitializable, new()
{
	[AdvancedInspector.Inspect(-100), AdvancedInspector.ReadOnly("DisplayAdvanced")]
	[AdvancedInspector.Spacing(0, 10)]
	protected string m_VersionNumber = VERSION_NUMBER;
	protected static string VERSION_NUMBER = BuildConfig.GetData("AppVersion");
	[NonSerialized]
	[AdvancedInspector.Inspect(-100), AdvancedInspector.ReadOnly, AdvancedInspector.Spacing(10,0)]
	protected long m_LatestTimestamp;
	[AdvancedInspector.Inspect(-100)]
	protected bool m_Advanced = false;
	[NonSerialized]
	protected DataRepresentation m_CurrentData;
	
	[NonSerialized]
	[AdvancedInspector.Inspect]
	[AdvancedInspector.ReadOnly("IsPlaying")]
	[AdvancedInspector.Expandable(true, true)]
	protected REP m_Cache;
	
	/// <summary>
	/// Set by BeginUpdateFromGS and cleared by InitializeManager once it has run.
	/// </summary>
	private Action m_CompletedDownloadCallback;
	
	[Serializable]
	public class DataRepresentation
	{
		[SerializeField]
		[fsProperty("AppVersion")]
		private int m_AppVersion = 0;
		
		[SerializeField]
		[fsProperty("Timestamp")]
		private long m_Timestamp = 0;
		
		[SerializeField]
		[fsProperty("Data")]
		private REP m_Data;
		
		public int AppVersion
		{
			get
			{
				return m_AppVersion;
			}
		}

		public long Timestamp
		{
			get
			{
				return m_Timestamp;
			}
		}
		
		public REP StaticDataCacheInstance
		{
			get
			{
				return m_Data;
			}
		}
	}
	
	protected abstract string Collection
	{
		get;
	}
	
	protected int VersionNumber
	{
		get
		{
			// Pads each dot-separated part to three digits and joins the first three, so "1.2.3"
			// becomes 001002003, which is 1002003. A part that fails to parse becomes 000, and the
			// string needs at least three parts.
			string[] vs = m_VersionNumber.Split('.');
			for (int i = 0; i < vs.Length; i++)
			{
				int n;
				int.TryParse(vs[i], out n);
				vs[i] = n.ToString("000");
			}
			
			return int.Parse(vs[0] + vs[1] + vs[2]);
		}
	}
	
	private bool IsPlaying()
	{
		return Application.isPlaying;
	}
	
	[System.Obsolete("Inspector utility, do not call directly.")]
	private bool DisplayAdvanced()
	{
		// While advanced mode is off, each inspector query resets the version to the build's value
		// and keeps the field read-only.
		if(!m_Advanced)
		{
			m_VersionNumber = VERSION_NUMBER;
		}
		
		return !m_Advanced;
	}

    void ISerializationCallbackReceiver.OnBeforeSerialize()
	{
	}
	
    void ISerializationCallbackReceiver.OnAfterDeserialize()
	{
		if(m_Cache == null)
		{
			m_Cache = new REP();
		}
	}

	protected override void Initialize()
	{
		// A fresh cache is created first, so it is not null if the pre-cache is missing and the
		// method returns early.
		m_Cache = new REP();
		
		// LOAD THE BUILT-IN AND THE DOWNLOADED CONTENT. (PREFER THE DOWNLOADED ONE)
		string lBuiltInContent = GetStaticDataPreCache();
		if ( lBuiltInContent == null)
		{
			Debug.LogError("PreCache for " + Collection + " does not exist.");
			return;
		}
		DataRepresentation lBuiltInData = DeserializeData(lBuiltInContent);
		if (lBuiltInData != null)
		{
			SetRuntimeData(lBuiltInData);
		}
		
		// This stays null only if the built-in JSON failed to parse; BeginUpdateFromGS reads it.
		if(m_CurrentData == null)
		{
			Debug.LogError("Failed to deserialize the pre cache.");
			return;
		}
		
		string lDownloadedContent;
		SingletonMonoBehaviour<User>.Instance.GetSetting(Collection, out lDownloadedContent);
		// With no stored copy, the built-in data is written to settings, and the method returns
		// before the cache Initialize call at the end.
		if (string.IsNullOrEmpty(lDownloadedContent))
		{
			SetPlayerPrefData(m_CurrentData);
			return;
		}
		else
		{
			DataRepresentation lDownloadedDataRepresentation = DeserializeData(lDownloadedContent);
			
			// CHECK THE APP VERSION & TIME STAMP. USE THE BUILT IN IF THE DOWNLOADED CONTENT IS OUT OF DATE.
			if (lDownloadedDataRepresentation != null && m_CurrentData.AppVersion == lDownloadedDataRepresentation.AppVersion && m_CurrentData.Timestamp <= lDownloadedDataRepresentation.Timestamp)
			{
				SetRuntimeData(lDownloadedDataRepresentation);
			}
			else
			{
				SetPlayerPrefData(m_CurrentData);
			}
		}

		if(m_Cache != null)
		{
			m_Cache.Initialize();
		}
	}
	
	public virtual void InitializeManager()
	{
		if(m_Cache != null)
		{
			m_Cache.Initialize();
		}

		// Runs the waiting callback once and clears it, so a later call does not repeat it.
		if(m_CompletedDownloadCallback != null)
		{
			m_CompletedDownloadCallback();
			m_CompletedDownloadCallback = null;
		}
	}
	
	public void BeginUpdateFromGS(Action lOnCompleteCallback)
	{
		m_CompletedDownloadCallback = lOnCompleteCallback;
		UpdateDataFromGS(VersionNumber, m_CurrentData.AppVersion, m_CurrentData.Timestamp);
	}
	
	private void UpdateDataFromGS(int lAppVersion, int lDataAppVersion, long lDataTimestamp)
	{
		// When GameSparks is unavailable, the manager still finishes initializing with the local
		// data.
		if (GameSparks.Core.GS.Available == false)
		{
			Debug.Log("Gamesparks not available so continuing with initialize without getting online data.");
			InitializeManager();
			return;
		}
		
		new GameSparks.Api.Requests.LogEventRequest_SampleEvent()
			.Set_AppVersion(lAppVersion)
			.Set_DataAppVersion(lDataAppVersion)
			.Set_DataTimestamp(lDataTimestamp)
			.Set_Collection(Collection.Replace("meta.", string.Empty))
			.Send((response) => 
			{
				Debug.Log("We got something back from gamesparks. Good");
				if (response.HasErrors == true)
				{
					Debug.LogError("Gamespark returned with errors. " + response.Errors.JSON);
					InitializeManager();
					return;
				}
				
				if (response.ScriptData != null)
				{
					// Each <&dlr> in the returned JSON is turned back into $ before parsing.
					UpdateLocalData(response.ScriptData.JSON.Replace("<&dlr>", "$"),
					                InitializeManager);
				}
				else
				{
					InitializeManager();
				}
			},
			(response) => 
			{
				Debug.LogError("Error getting something back from gamesparks. " + response.Errors.JSON);
				InitializeManager();
			},
			10000/*10 second time out for the gamesparks server*/);
	}

	private void UpdateLocalData(string lRawJson, Action lOnCompleteCallback)
	{
		// Empty data keeps what is loaded and still calls the callback, so the load finishes.
		if (string.IsNullOrEmpty(lRawJson))
		{
			if (lOnCompleteCallback != null)
			{
				lOnCompleteCallback();
			}
			return;
		}
		
		try
		{
			// If this returns null, the data in use is kept and the catch below still runs the
			// callback, so the load finishes.
			DataRepresentation dataRepresentation = DeserializeData(lRawJson);
			if (dataRepresentation == null)
			{
				throw new Exception("deserialized data is null.");
			}
			
			// WRITE THE NEW DATA TO PLAYERPREFS AND THE RUNTIME CACHE.
			SetRuntimeData(dataRepresentation);
			SetPlayerPrefData(m_CurrentData);
			
			if (lOnCompleteCallback != null)
			{
				lOnCompleteCallback();
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Level manager error, static data is invalid: " + e.Message);
			if (lOnCompleteCallback != null)
			{
				lOnCompleteCallback();
			}
		}
	}
	
	private DataRepresentation DeserializeData(string lRawJson)
	{
		try
		{
			// parse the data from the string in to fullserializer datatype and then deserialize that into the data representation
			fsData fsData = fsJsonParser.Parse(lRawJson);
			fsSerializer serializer = SerializerConstructor.GetSerializer();
			DataRepresentation lDataRepresentation = new DataRepresentation();
			// AssertSuccessWithoutWarnings throws on failure or on warnings, and the catch turns
			// either case into null.
			serializer.TryDeserialize<DataRepresentation>(fsData, ref lDataRepresentation).AssertSuccessWithoutWarnings();
			return lDataRepresentation;
		}
		catch (Exception e)
		{
			Debug.LogError("Error, static data is invalid: " + e.Message);
			return null;
		}
	}
	
	private void SetPlayerPrefData(DataRepresentation lCurrentData)
	{
		fsSerializer serializer = SerializerConstructor.GetSerializer();
		fsData fsData = null;
		serializer.TrySerialize<DataRepresentation>(lCurrentData, out fsData).AssertSuccessWithoutWarnings();
		string compressedJson = fsJsonPrinter.CompressedJson(fsData);
		// Stored under the Collection key, which Initialize reads back on the next start.
		SingletonMonoBehaviour<User>.Instance.SetSetting(Collection, compressedJson);
	}
	
	private void SetRuntimeData(DataRepresentation lDataRepresentation)
	{
		m_CurrentData = lDataRepresentation;
		
		// The cache becomes the REP object inside the new data, replacing the earlier one, and it
		// is not initialized here.
		m_Cache = m_CurrentData.StaticDataCacheInstance;
		
		// Update inspector with new cache data.
		AdvancedInspector.AdvancedInspectorAttribute.Refresh(true);
	}
	
	private string GetStaticDataPreCache()
	{
		// Loads the TextAsset at Resources/PreCache/ followed by the Collection name; null means
		// there is no built-in copy.
		TextAsset lResourceFile = Resources.Load<TextAsset>("PreCache/" + Collection);
		if ( lResourceFile == null)
		{
			return null;
		}
		
		string lData = lResourceFile.text;
		
		return lData;
	}
}
