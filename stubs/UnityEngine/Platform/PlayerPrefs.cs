// Stand-in for the Unity engine's PlayerPrefs (engine not shipped): a real key/value store in memory, kept in a small JSON file on Save when the stand-in-only FilePath is set.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each key holds one int, float or string; a Set of another kind replaces it.
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_FilePath;

        /// <summary>Stand-in only. Null keeps the store in memory. Setting a path empties the store and
        /// loads that file if it exists (a JSON object: integers, floats and strings); Save writes it.</summary>
        public static string FilePath
        {
            get { return s_FilePath; }
            set
            {
                s_FilePath = value;
                if (value == null)
                {
                    return;
                }
                s_Values.Clear();
                if (File.Exists(value))
                {
                    JObject lRoot = JObject.Parse(File.ReadAllText(value));
                    foreach (KeyValuePair<string, JToken> lPair in lRoot)
                    {
                        switch (lPair.Value.Type)
                        {
                            case JTokenType.Integer: s_Values[lPair.Key] = (int)lPair.Value; break;
                            case JTokenType.Float: s_Values[lPair.Key] = (float)lPair.Value; break;
                            case JTokenType.String: s_Values[lPair.Key] = (string)lPair.Value; break;
                        }
                    }
                }
            }
        }

        public static void SetInt(string key, int value)
        {
            s_Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            s_Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            s_Values[key] = value;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object lValue;
            return s_Values.TryGetValue(key, out lValue) && lValue is int ? (int)lValue : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object lValue;
            return s_Values.TryGetValue(key, out lValue) && lValue is float ? (float)lValue : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object lValue;
            return s_Values.TryGetValue(key, out lValue) && lValue is string ? (string)lValue : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return s_Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            s_Values.Remove(key);
        }

        public static void DeleteAll()
        {
            s_Values.Clear();
        }

        /// <summary>Writes the store to FilePath; with no FilePath there is nothing to write.</summary>
        public static void Save()
        {
            if (s_FilePath == null)
            {
                return;
            }
            JObject lRoot = new JObject();
            foreach (KeyValuePair<string, object> lPair in s_Values)
            {
                lRoot[lPair.Key] = new JValue(lPair.Value);
            }
            string lFolder = Path.GetDirectoryName(Path.GetFullPath(s_FilePath));
            Directory.CreateDirectory(lFolder);
            File.WriteAllText(s_FilePath, lRoot.ToString(Formatting.Indented));
        }
    }
}
