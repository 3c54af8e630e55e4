using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using BrivaRo.MiniJSON;
using UnityEngine;

public class PerformanceDetector : SingletonMonoBehaviour<PerformanceDetector>
{
#region Public Functions
	[Flags]
	public enum PerformanceSetting
	{
		PERFORMANCE_LEVEL = 1 << 0,
		TARGET_FRAMERATE = 1 << 1,
		QUALITY_LEVEL = 1 << 2,
		LOD_BIAS = 1 << 3
	}
	
	public enum PerformanceLevel
	{
		UNKNOWN = 0,
		LOW,
		MEDIUM,
		HIGH
	}
	
	[Serializable]
	public class Settings
	{
		public PerformanceLevel performance;
		[Range(-1, 60)]
		public int targetFPS = 60;
		public int qualityLevel;
		public float lodBias;
	}
	
	
	/// <summary>
	/// Expected to load the detector data and calculate performance level
	/// </summary>
	public void calculatePerformanceLevel()
	{
		// Moonbug
		int storedLevel = -1;
		if(User.Instance.GetSetting("PerfOverride", out storedLevel))
		{
			m_LevelOverride = (PerformanceLevel)storedLevel;
			m_MoonBugIndex = MoonBug.AddFunction(-1, "Performance: " + performanceLevel.ToString(), _TogglePerformanceOverride);	
		}
		else
		{
			m_LevelOverride = PerformanceLevel.UNKNOWN;
			m_MoonBugIndex = MoonBug.AddFunction(-1, "Performance: Auto(" + performanceLevel.ToString() + ")", _TogglePerformanceOverride);	
		}
		
		#region This should be async.
		
		_outstandingSettings = -1;
		applySetting(PerformanceSetting.PERFORMANCE_LEVEL, fallbackSetting.performance.ToString());
		applySetting(PerformanceSetting.QUALITY_LEVEL, fallbackSetting.qualityLevel);
		applySetting(PerformanceSetting.LOD_BIAS, fallbackSetting.lodBias);
		applySetting(PerformanceSetting.TARGET_FRAMERATE, fallbackSetting.targetFPS);
		_outstandingSettings = ((int)PerformanceSetting.LOD_BIAS << 1) - 1;
		
		if(_config != null)
		{
			Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(_config.text);
			if(data.ContainsKey("d"))
			{
				bool _async = true;
				_saveData = (List<object>)data["d"];
				if(_async)
				{
					StartCoroutine(initAndCalculate());
				}
			}
		}
		#endregion		//Async code
		
	}
	
#endregion
	
	private IEnumerator initAndCalculate()
	{
		calculateYearClass();
		while(_yearCalPending)
		{
			yield return null;
		}
		extractDeviceOrCapabilitySettings();
		
		//In case detection's not complete by now.
		if (isComplete == false)
		{
			isComplete = true;
		}
	}
	
	
#region Private functions
	public TextAsset _config;
	public Settings fallbackSetting;
	List<object> _saveData;
	int _outstandingSettings = 0;
	
	private void loadSavedSettings(string version)
	{
		bool versionMatch = false;
		if(PlayerPrefs.HasKey("SettingsConfigVersion"))
		{
			//PlayerPrefs should also persist version number so that saved settings can be updated when there are modifications.
			String oldVersion = PlayerPrefs.GetString("SettingsConfigVersion");
			versionMatch = oldVersion.Equals(version);
		}
		
		if(versionMatch)
		{
			if(PlayerPrefs.HasKey("PERFORMANCE_LEVEL"))
			{
				string val = PlayerPrefs.GetString("PERFORMANCE_LEVEL");
				applySetting(PerformanceSetting.PERFORMANCE_LEVEL, val);
			}
			
			if(PlayerPrefs.HasKey("TARGET_FRAMERATE"))
			{
				int val = PlayerPrefs.GetInt("TARGET_FRAMERATE");
				applySetting(PerformanceSetting.TARGET_FRAMERATE, val);
			}
			
			if(PlayerPrefs.HasKey("QUALITY_LEVEL"))
			{
				int val = PlayerPrefs.GetInt("QUALITY_LEVEL");
				applySetting(PerformanceSetting.QUALITY_LEVEL, val);
			}
			if(PlayerPrefs.HasKey("LOD_BIAS"))
			{
				float val = PlayerPrefs.GetFloat("LOD_BIAS");
				applySetting(PerformanceSetting.LOD_BIAS, val);
			}
		}
	}
	
	
	
	/// <summary>
	/// Expected to extract device specific settings from the target platform 
	/// and see if any setting matches the priority_tags passed to it
	/// </summary>
	private void extractDeviceOrCapabilitySettings()
	{
		if(isComplete == false)
		{
			int i = 0;
			Dictionary<string, object> devSpec = null;
			for(; i < _saveData?.Count && _outstandingSettings != 0; ++i)
			{
				devSpec = (Dictionary<string, object>)_saveData[i];
				resolveSettingsDeviceSpec(ref devSpec);
			}
		}
	}
	
	private void resolveSettingsDeviceSpec(ref Dictionary<string, object> data)
	{
		if(data.ContainsKey("filters") && data.ContainsKey("settings"))
		{
			//Another level of filters. just to be safe.
			List<object> filters = (List<object>)data["filters"];
			for(int i=0; i<filters.Count; ++i)
			{
				Dictionary<string, object> filter = (Dictionary<string, object>)filters[i];
				if(filter.ContainsKey("devices"))
				{
					List<object> devices = (List<object>)filter["devices"];
					for(int r=0; r<devices.Count; ++r)
					{
						if(fetchDeviceModel().Equals((String)devices[r], StringComparison.OrdinalIgnoreCase))
						{
							applySettingsConfig(ref data);
							return;
						}
					}
				}
				
				if(filter.ContainsKey("specs"))
				{
					Dictionary<string, object> specs = (Dictionary<string, object>)filter["specs"];
					if(specs.ContainsKey("PLATFORM"))
					{
						RuntimePlatform rp = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), (string)specs["PLATFORM"]);
						if(rp != Application.platform){ return; }
					}
					if(specs.ContainsKey("PERFORMANCE_LEVEL"))
					{
						PerformanceLevel pl = (PerformanceLevel)Enum.Parse(typeof(PerformanceLevel), (string)specs["PERFORMANCE_LEVEL"]);
						if(pl != performanceLevel){ return; }
					}
					if(specs.ContainsKey("SCREEN_RESOLUTION"))
					{
						String[] res = ((string)specs["SCREEN_RESOLUTION"]).Split('x');
						int w = Convert.ToInt32(res[0]);
						if(Screen.width < w){ return; }
						w = Convert.ToInt32(res[1]);
						if(Screen.height < w){ return; }
					}
					if(specs.ContainsKey("GRAPHICS_MEMORY_SIZE"))
					{
						int r = Convert.ToInt32(specs["GRAPHICS_MEMORY_SIZE"]);
						if(r > SystemInfo.graphicsMemorySize){ return; }
					}
					if(specs.ContainsKey("PROCESSOR_COUNT"))
					{
						int t = Convert.ToInt32(specs["PROCESSOR_COUNT"]);
						if(t > SystemInfo.processorCount){ return; }
					}
					if(specs.ContainsKey("PROCESSOR_TYPE"))
					{
						string t = (string)specs["PROCESSOR_TYPE"];
						if(!(t.Equals(SystemInfo.processorType))){ return; }
					}
					if(specs.ContainsKey("GRAPHIC_DEVICE_NAME"))
					{
						string t = (string)specs["GRAPHIC_DEVICE_NAME"];
						if(!(t.Equals(SystemInfo.graphicsDeviceName))){ return; }
					}
					if(specs.ContainsKey("ANDROID_YEAR_CLASS"))
					{
						int t = Convert.ToInt32(specs["ANDROID_YEAR_CLASS"]);
						if(yearClass < t){ return; }
					}
					if(specs.ContainsKey("ANDROID_LOW_MEMORY"))
					{
						bool t = (bool)specs["ANDROID_LOW_MEMORY"];
						if(t != isLowRamDevice()){ return; }
					}
					if(specs.ContainsKey("ANDROID_API_LEVEL"))
					{
						int t = Convert.ToInt32(specs["ANDROID_API_LEVEL"]);
						if(t > androidApiVersion()){ return; }
					}
					//Gone through all the possible filters. this config is a match.
					applySettingsConfig(ref data);
					if(isComplete){ return; }
				}
			}
		}
	}
	
	private void calculateProfiledSettings()
	{
	}
	
	private void resolveSettingsProfile()
	{
		
	}
	
	private void applySettingsConfig(ref Dictionary<string, object> data)
	{
		if(data.ContainsKey("settings"))
		{
			Dictionary<string, object> settings = (Dictionary<string, object>)data["settings"];
			
			String[] names = System.Enum.GetNames(typeof(PerformanceSetting));
			Array types = System.Enum.GetValues(typeof(PerformanceSetting));
			
			for(int i=0; i<names.Length; ++i)
			{
				if(settings.ContainsKey(names[i]))
				{
					applySetting((PerformanceSetting)types.GetValue(i), settings[names[i]]);
				}
			}
		}
	}
	
	private void applySetting(PerformanceSetting setting, object val)
	{
		if((_outstandingSettings & (int)setting) != 0)
		{
			_outstandingSettings &= ~((int)setting);
			switch(setting)
			{
			case PerformanceSetting.PERFORMANCE_LEVEL:
				performanceLevel = (PerformanceLevel)Enum.Parse(typeof(PerformanceLevel), (string)val);
				PlayerPrefs.SetString(setting.ToString(), performanceLevel.ToString());
				break;
				
			case PerformanceSetting.QUALITY_LEVEL:
				qualityLevel = Convert.ToInt32(val);
				PlayerPrefs.SetInt(setting.ToString(), qualityLevel);
				break;
				
			case PerformanceSetting.LOD_BIAS:
				lodBias = Convert.ToSingle(val);
				PlayerPrefs.SetFloat(setting.ToString(), lodBias);
				break;
				
			case PerformanceSetting.TARGET_FRAMERATE:
				targetFPS = Convert.ToInt32(val);
				PlayerPrefs.SetInt(setting.ToString(), targetFPS);
				break;
				
			}
			QualitySettings.SetQualityLevel(qualityLevel);
			QualitySettings.lodBias = lodBias;
			Application.targetFrameRate = targetFPS;
			isComplete = (_outstandingSettings == 0);
		}
	}

	//Tell the user all the chosen settings after this.
	private void detectionComplete()
	{
		PlayerPrefs.Save();
		_saveData = null; 	//let garbage collector do its job
		_config = null;		// kill the config
		
		//Kill the child
		for(int i=0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			
			if(child != null)
			GameObject.Destroy(child.gameObject);
		}
		
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("Performance");
		sb.AppendFormat("\n Level: {0}", performanceLevel);
		sb.AppendFormat("\n Model: {0}", fetchDeviceModel());
		sb.AppendFormat("\n Year: {0}", yearClass);
		MoonBug.ApplicationData(1, sb.ToString());
		
		if(_onDetectionComplete != null){
			_onDetectionComplete();
		}
	}
	
	event Action _onDetectionComplete;
	
	public event Action onDetectionComplete
	{
		add
		{
			_onDetectionComplete += value;
		}
		remove
		{
			_onDetectionComplete -= value;
		}
	}
	
	private int m_MoonBugIndex = 0;

	void _TogglePerformanceOverride()
	{
		switch(m_LevelOverride)
		{
		case PerformanceLevel.UNKNOWN:
			m_LevelOverride = PerformanceLevel.LOW;
			break;
		case PerformanceLevel.LOW:
			m_LevelOverride = PerformanceLevel.MEDIUM;
			break;
		case PerformanceLevel.MEDIUM:
			m_LevelOverride = PerformanceLevel.HIGH;
			break;
		case PerformanceLevel.HIGH:
			m_LevelOverride = PerformanceLevel.UNKNOWN;
			break;
		}
		
		User.Instance.SetSetting("PerfOverride", (int)m_LevelOverride);
		
		//Refresh MoonBug Function
		if(m_LevelOverride == PerformanceLevel.UNKNOWN){
			MoonBug.AddFunction(m_MoonBugIndex, "Performance: Auto(" + m_PerformanceLevel.ToString() + ")", _TogglePerformanceOverride);
		} else {
			MoonBug.AddFunction(m_MoonBugIndex, "Performance: " + m_LevelOverride.ToString(), _TogglePerformanceOverride);
		}	
	}

	public int yearClass {
		get;
		private set;
	}
	private void calculateYearClass()
	{
		_yearCalPending = true;
		yearClass = -1;
		
		if(PlayerPrefs.HasKey(YEAR_CLASS_KEY))
		{
			yearClass = PlayerPrefs.GetInt(YEAR_CLASS_KEY, -1);
			Debug.Log("YEARCLASS precached as " + yearClass);
		}

		if(yearClass == -1)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.facebook.device.yearclass.YearClass");
			jc.CallStatic("calculateYearClass");
		}
		else
		{
			_yearCalPending = false;
		}
	}
	
	private const string YEAR_CLASS_KEY = "YearClass";
	private bool _yearCalPending = false;
	
	public void yearClassCalculated(string calculatedYear)
	{
		int yc = -1;
		if(int.TryParse(calculatedYear, out yc) == false){ yc = -1; }
		yearClass = yc;
		PlayerPrefs.SetInt(YEAR_CLASS_KEY, yc);
		Debug.Log("YEARCLASS calculated as " + yearClass);
		_yearCalPending = false;
	}

#endregion
	
#region Public-interface
	#region Super-important.
	private PerformanceLevel m_PerformanceLevel = PerformanceLevel.HIGH;
	private PerformanceLevel m_LevelOverride = PerformanceLevel.UNKNOWN;
	
	public PerformanceLevel performanceLevel
	{
		get
		{
			return (m_LevelOverride == PerformanceLevel.UNKNOWN) ? m_PerformanceLevel : m_LevelOverride;
		}
		set
		{
			m_PerformanceLevel = value;
		}
	}
	#endregion


	public int qualityLevel {
		get; private set;
	}
	public float lodBias {
		get; private set;
	}
	public int targetFPS {
		get; private set;
	}
	private bool _isComplete = false;
	public bool isComplete {
		get
		{
			return _isComplete;
		}
		private set
		{
			if(value && !_isComplete)
			{
				_isComplete = value;
				detectionComplete();
			}
			else
			{
				_isComplete = value;
			}
		}
	}
	
	public float profiledFPS {
		get; private set;
	}
	
	
	public int androidApiVersion()
	{
		int apiLevel = 0;
		AndroidJavaClass versionClass = new AndroidJavaClass("android.os.Build$VERSION");
		apiLevel = versionClass.GetStatic<int>("SDK_INT");
		return apiLevel;
	}
	
	public string fetchDeviceModel()
	{
		#if UNITY_ANDROID
			return fetchBoardName();
		#else
			return "";
		#endif
	}
	
	public string fetchBoardName()
	{
		AndroidJavaClass versionClass = new AndroidJavaClass("android.os.Build");
		string boardName = versionClass.GetStatic<string>("BOARD");
		return boardName;
	}
	
	public bool isLowRamDevice()
	{
		bool lowRam = false;
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject systemService = currentActivity.Call<AndroidJavaObject>("getSystemService", "activity");
		lowRam = systemService.Call<bool>("isLowRamDevice");
		return lowRam;
	}
#endregion
	
}
