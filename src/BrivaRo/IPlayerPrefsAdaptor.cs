using UnityEngine;

namespace BrivaRo
{
    /// <summary>
    /// A key-value store with the PlayerPrefs interface, so the settings can be kept in plain or
    /// obscured form behind the same calls. A Get without a default answers the type's default for
    /// a missing key.
    /// </summary>
    public interface IPlayerPrefsAdaptor
    {
        bool unobscuredMode { get; set; }

        bool HasKey(string key);
        void DeleteKey(string key);
        void DeleteAll();
        void Save();

        void SetInt(string key, int value);
        int GetInt(string key);
        int GetInt(string key, int defaultValue);

        void SetUInt(string key, uint value);
        uint GetUInt(string key);
        uint GetUInt(string key, uint defaultValue);

        void SetString(string key, string value);
        string GetString(string key);
        string GetString(string key, string defaultValue);

        void SetFloat(string key, float value);
        float GetFloat(string key);
        float GetFloat(string key, float defaultValue);

        void SetDouble(string key, double value);
        double GetDouble(string key);
        double GetDouble(string key, double defaultValue);

        void SetBool(string key, bool value);
        bool GetBool(string key);
        bool GetBool(string key, bool defaultValue);

        void SetLong(string key, long value);
        long GetLong(string key);
        long GetLong(string key, long defaultValue);

        void SetColor(string key, Color32 value);
        Color32 GetColor(string key);
        Color32 GetColor(string key, Color32 defaultValue);

        void SetByteArray(string key, byte[] value);
        byte[] GetByteArray(string key);
        /// <summary>
        /// Returns defaultLength bytes of defaultValue when the key is absent.
        /// </summary>
        byte[] GetByteArray(string key, byte defaultValue, int defaultLength);
    }
}
