/*
 * Base for singleton config components that hold a dictionary of generic configuration values
 * keyed by name. Start loads a cached copy from the user's settings, or a bundled default that is
 * then cached, and then asks the server for the current configuration. Each source carries a
 * "$timestamp" and replaces the values only when it is newer than the one held, raising
 * OnValuesUpdated each time.
 */
using EvneDor;
using EvneDor.GenericConfiguration.Core;
using BrivaRo.MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FuzzNetGlobalConfig<T> : SingletonMonoBehaviour<T> where T : SingletonMonoBehaviour<T>
{
	private long p_CurrentTimestamp;

	private Dictionary<string, object> _configKeyValues;

	public bool IsLoaded => ConfigKeyValues != null;

	protected virtual Dictionary<string, object> ConfigKeyValues { get { return _configKeyValues; } set { _configKeyValues = value; } }
	private event Action _OnValuesUpdated;
	public event Action OnValuesUpdated { add { this._OnValuesUpdated += value; } remove { this._OnValuesUpdated -= value; } }

	/// <summary>
	/// Needs IsLoaded: until data is unpacked ConfigKeyValues is null and this lookup throws.
	/// </summary>
	public bool TryGetConfigValue(string lKey, out object lJsonObject)
	{
		return ConfigKeyValues.TryGetValue(lKey, out lJsonObject);
	}

	private void Start()
	{
		string lSetting = null;
		if (SingletonMonoBehaviour<User>.Instance.GetSetting("CachedGenericConfiguration", out lSetting))
		{
			// A stored but empty cache is skipped, and the bundled default is not used in that
			// case.
			if (!string.IsNullOrEmpty(lSetting))
			{
				UnpackJson(lSetting);
			}
		}
		else
		{
			TextAsset textAsset = (TextAsset)Resources.Load("PreCache/Default/PreCached_GlobalConfig");
			if (textAsset != null)
			{
				UnpackJson(textAsset.text);
				SingletonMonoBehaviour<User>.Instance.SetSetting("CachedGenericConfiguration", textAsset.text);
			}
		}
		UpdateGlobalConfig();
	}

	public void UpdateGlobalConfig()
	{
		GetGenericConfiguration getGenericConfiguration = new GetGenericConfiguration();
		getGenericConfiguration.fuzznetRequestCompleteCallback = delegate(FuzzNetRequest request)
		{
			GetGenericConfigurationResponse lResponse = request.fuzznetResponse as GetGenericConfigurationResponse;
			// Only a missing response or a network-access error is treated as failure; other
			// errors that come with a response still go on to the timestamp check.
			if (lResponse == null || request.fuzznetError is FuzznetNetworkAccessError)
			{
				Debug.LogWarning("Could not load server data for global config");
			}
			else
			{
				long lTimestamp = (long)lResponse.Elements["$timestamp"];
				// Strictly newer only, so data with the same timestamp as the copy already held is
				// ignored.
				if (lTimestamp > p_CurrentTimestamp)
				{
					string value = global::BrivaRo.MiniJSON.Json.Serialize(lResponse.Elements);
					SingletonMonoBehaviour<User>.Instance.SetSetting("CachedGenericConfiguration", value);
					p_CurrentTimestamp = lTimestamp;
					ConfigKeyValues = lResponse.Elements;
					Debug.Log("[FuzzNetGlobalConfig] Found update to global config.");
					OnConfigKeyValuesUpdated();
				}
			}
		};
		SingletonMonoBehaviour<GameController>.Instance.fuzzNetter.Send(getGenericConfiguration, new BasicFuzzNetter.Options
		{
			networkErrorAsFuzzNetError = true
		});
	}

	private void UnpackJson(string lJson)
	{
		Dictionary<string, object> lConfig = (Dictionary<string, object>)global::BrivaRo.MiniJSON.Json.Deserialize(lJson);
		long lTimestamp = (long)lConfig["$timestamp"];
		if (lTimestamp > p_CurrentTimestamp)
		{
			p_CurrentTimestamp = lTimestamp;
			ConfigKeyValues = lConfig;
			OnConfigKeyValuesUpdated();
		}
	}

	protected virtual void OnConfigKeyValuesUpdated()
	{
		if (this._OnValuesUpdated != null)
		{
			this._OnValuesUpdated();
		}
	}
}
