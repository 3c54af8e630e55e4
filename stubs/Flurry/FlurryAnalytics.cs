// Stand-in for the KHD Flurry Analytics plugin (service not reachable): events are recorded and written to the log through Debug.Log instead of being sent.
using System.Collections.Generic;
using UnityEngine;

namespace KHD
{
    /// <summary>One instance of T for the whole run: found in the scene, or made on first use, and kept across scene loads.</summary>
    public class SingletonCrossSceneAutoCreate<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType<T>();
                    if (s_Instance == null)
                    {
                        s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    DontDestroyOnLoad(s_Instance.gameObject);
                }
                return s_Instance;
            }
        }
    }

    public class FlurryAnalytics : SingletonCrossSceneAutoCreate<FlurryAnalytics>
    {
        /// <summary>Stand-in only, for tests: every event logged so far, by name with its parameters (empty when it had none).</summary>
        public readonly List<KeyValuePair<string, Dictionary<string, string>>> RecordedEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();

        public void StartSession(string iosApiKey, string androidApiKey, bool sendErrorsToFlurry)
        {
            Debug.Log("[Flurry] StartSession");
        }

        public void LogEvent(string eventName)
        {
            LogEventWithParameters(eventName, new Dictionary<string, string>());
        }

        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
        {
            RecordedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, new Dictionary<string, string>(parameters)));
            List<string> lParts = new List<string>();
            foreach (KeyValuePair<string, string> lParameter in parameters)
            {
                lParts.Add(lParameter.Key + "=" + lParameter.Value);
            }
            Debug.Log("[Flurry] " + eventName + (lParts.Count > 0 ? " {" + string.Join(", ", lParts.ToArray()) + "}" : string.Empty));
        }
    }
}
