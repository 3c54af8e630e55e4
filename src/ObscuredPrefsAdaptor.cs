/*
 * Adapts ObscuredPrefs to the IPlayerPrefsAdaptor interface so code written against that interface
 * stores its settings through ObscuredPrefs. Each method forwards its key and value unchanged to
 * the ObscuredPrefs method of the same name and returns its result; the adaptor itself has no
 * fields.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ObscuredPrefsAdaptor : BrivaRo.IPlayerPrefsAdaptor
{
	/// <summary>
	/// The constructor only hands the flag to the unobscuredMode setter.
	/// </summary>
	public ObscuredPrefsAdaptor(bool lUnobscuredMode)
	{
		unobscuredMode = lUnobscuredMode;
	}

	public bool unobscuredMode
	{
		get
		{
			return true;
		}
		set
		{
		}
	}

	/// <summary>
	/// Keys are passed through as given, so a value's Set and Get calls must use the same key.
	/// </summary>
	public bool HasKey(string key)
	{
		return ObscuredPrefs.HasKey(key);
	}

	public void DeleteKey(string key)
	{
		ObscuredPrefs.DeleteKey(key);
	}

	public void DeleteAll()
	{
		ObscuredPrefs.DeleteAll();
	}

	/// <summary>
	/// Save is forwarded as is; whether earlier Set calls persist before it is up to ObscuredPrefs.
	/// </summary>
	public void Save()
	{
		ObscuredPrefs.Save();
	}

	public void SetInt(string key, int value)
	{
		ObscuredPrefs.SetInt(key, value);
	}

	/// <summary>
	/// The overloads without a default leave the missing-key result to ObscuredPrefs; the others
	/// pass the caller's default through.
	/// </summary>
	public int GetInt(string key)
	{
		return ObscuredPrefs.GetInt(key);
	}

	public int GetInt(string key, int defaultValue)
	{
		return ObscuredPrefs.GetInt(key, defaultValue);
	}

	public void SetUInt(string key, uint value)
	{
		ObscuredPrefs.SetUInt(key, value);
	}

	public uint GetUInt(string key)
	{
		return ObscuredPrefs.GetUInt(key);
	}

	public uint GetUInt(string key, uint defaultValue)
	{
		return ObscuredPrefs.GetUInt(key, defaultValue);
	}

	public void SetString(string key, string value)
	{
		ObscuredPrefs.SetString(key, value);
	}

	public string GetString(string key)
	{
		return ObscuredPrefs.GetString(key);
	}

	public string GetString(string key, string defaultValue)
	{
		return ObscuredPrefs.GetString(key, defaultValue);
	}

	public void SetFloat(string key, float value)
	{
		ObscuredPrefs.SetFloat(key, value);
	}

	public float GetFloat(string key)
	{
		return ObscuredPrefs.GetFloat(key);
	}

	public float GetFloat(string key, float defaultValue)
	{
		return ObscuredPrefs.GetFloat(key, defaultValue);
	}

	public void SetDouble(string key, double value)
	{
		ObscuredPrefs.SetDouble(key, value);
	}

	public double GetDouble(string key)
	{
		return ObscuredPrefs.GetDouble(key);
	}

	public double GetDouble(string key, double defaultValue)
	{
		return ObscuredPrefs.GetDouble(key, defaultValue);
	}

	public void SetBool(string key, bool value)
	{
		ObscuredPrefs.SetBool(key, value);
	}

	public bool GetBool(string key)
	{
		return ObscuredPrefs.GetBool(key);
	}

	public bool GetBool(string key, bool defaultValue)
	{
		return ObscuredPrefs.GetBool(key, defaultValue);
	}

	public void SetLong(string key, long value)
	{
		ObscuredPrefs.SetLong(key, value);
	}

	public long GetLong(string key)
	{
		return ObscuredPrefs.GetLong(key);
	}

	public long GetLong(string key, long defaultValue)
	{
		return ObscuredPrefs.GetLong(key, defaultValue);
	}

	/// <summary>
	/// Colors are taken and returned as Color32.
	/// </summary>
	public void SetColor(string key, Color32 value)
	{
		ObscuredPrefs.SetColor(key, value);
	}

	public Color32 GetColor(string key)
	{
		return ObscuredPrefs.GetColor(key);
	}

	public Color32 GetColor(string key, Color32 defaultValue)
	{
		return ObscuredPrefs.GetColor(key, defaultValue);
	}

	public void SetByteArray(string key, byte[] value)
	{
		ObscuredPrefs.SetByteArray(key, value);
	}

	public byte[] GetByteArray(string key)
	{
		return ObscuredPrefs.GetByteArray(key);
	}

	/// <summary>
	/// The default for a missing key is described by a byte value and a length, both forwarded
	/// unchanged.
	/// </summary>
	public byte[] GetByteArray(string key, byte defaultValue, int defaultLength)
	{
		return ObscuredPrefs.GetByteArray(key, defaultValue, defaultLength);
	}
}
