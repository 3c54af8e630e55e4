// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredPrefs (plugin not shipped): stores plain values in UnityEngine.PlayerPrefs, no encryption.
using System;
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Keys and values reach PlayerPrefs as given. The real ObscuredPrefs encrypts both, so plain
    /// PlayerPrefs calls can read these entries here but cannot in the real plugin.
    /// </summary>
    public static class ObscuredPrefs
    {
        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        // The types PlayerPrefs has no slot for are kept as invariant text.
        public static void SetUInt(string key, uint value)
        {
            PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static uint GetUInt(string key, uint defaultValue = 0)
        {
            uint value;
            return uint.TryParse(GetStored(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetLong(string key, long value)
        {
            PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static long GetLong(string key, long defaultValue = 0)
        {
            long value;
            return long.TryParse(GetStored(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetDouble(string key, double value)
        {
            PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static double GetDouble(string key, double defaultValue = 0)
        {
            double value;
            return double.TryParse(GetStored(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key, 0) != 0 : defaultValue;
        }

        // Kept as "r,g,b,a".
        public static void SetColor(string key, Color32 value)
        {
            PlayerPrefs.SetString(key, value.r + "," + value.g + "," + value.b + "," + value.a);
        }

        public static Color32 GetColor(string key)
        {
            return GetColor(key, new Color32(0, 0, 0, 0));
        }

        public static Color32 GetColor(string key, Color32 defaultValue)
        {
            string stored = GetStored(key);
            if (stored == null)
            {
                return defaultValue;
            }
            string[] parts = stored.Split(',');
            return new Color32(byte.Parse(parts[0]), byte.Parse(parts[1]), byte.Parse(parts[2]), byte.Parse(parts[3]));
        }

        // Kept as base64 text.
        public static void SetByteArray(string key, byte[] value)
        {
            PlayerPrefs.SetString(key, Convert.ToBase64String(value));
        }

        public static byte[] GetByteArray(string key)
        {
            return GetByteArray(key, 0, 0);
        }

        public static byte[] GetByteArray(string key, byte defaultValue, int defaultLength)
        {
            string stored = GetStored(key);
            if (stored != null)
            {
                return Convert.FromBase64String(stored);
            }
            byte[] result = new byte[defaultLength];
            for (int i = 0; i < defaultLength; i++)
            {
                result[i] = defaultValue;
            }
            return result;
        }

        private static string GetStored(string key)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key, null) : null;
        }
    }
}
