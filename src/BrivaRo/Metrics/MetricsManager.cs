using System.Collections.Generic;
using UnityEngine;

namespace BrivaRo.Metrics
{
	/// <summary>
	/// Sends analytics events to every added module whose category filter lets them through. It
	/// lives on its own object, made by Init; that object tells the modules when the app pauses
	/// and disposes of them when it is destroyed.
	/// </summary>
	public class MetricsManager : MonoBehaviour
	{
		public enum LoggingMode
		{
			/// <summary>Only problems are logged.</summary>
			Standard,
			/// <summary>Every event is logged as well.</summary>
			Debug,
		}

		private static MetricsManager s_Instance;
		private static LoggingMode s_LoggingMode = LoggingMode.Standard;

		private readonly List<MetricsModule> m_Modules = new List<MetricsModule>();

		/// <summary>
		/// The manager made by Init; null before.
		/// </summary>
		public static MetricsManager Instance
		{
			get { return s_Instance; }
		}

		/// <summary>
		/// Makes the manager (once) and sets how much it logs.
		/// </summary>
		public static void Init(LoggingMode lLoggingMode)
		{
			s_LoggingMode = lLoggingMode;
			if (s_Instance == null)
			{
				s_Instance = new GameObject("MetricsManager").AddComponent<MetricsManager>();
			}
		}

		public static void AddModule(MetricsModule lModule)
		{
			if (s_Instance == null)
			{
				Log("[MetricsManager] AddModule before Init, module not added: " + lModule.GetType().Name);
				return;
			}

			s_Instance.m_Modules.Add(lModule);
		}

		public static void LogEvent(string lCategory, string lName, Dictionary<string, object> lParams = null)
		{
			if (s_LoggingMode == LoggingMode.Debug)
			{
				Log(string.Format("[MetricsManager] {0}: {1}{2}", lCategory, lName, ParamsToText(lParams)));
			}

			if (s_Instance == null)
			{
				return;
			}

			for (int l = 0; l < s_Instance.m_Modules.Count; l++)
			{
				MetricsModule lModule = s_Instance.m_Modules[l];
				if (lModule.AcceptsCategory(lCategory))
				{
					lModule.LogEvent(lCategory, lName, lParams);
				}
			}
		}

		public static void Log(string lMessage)
		{
			UnityEngine.Debug.Log(lMessage);
		}

		private static string ParamsToText(Dictionary<string, object> lParams)
		{
			if (lParams == null || lParams.Count == 0)
			{
				return string.Empty;
			}

			List<string> lPairs = new List<string>(lParams.Count);
			foreach (KeyValuePair<string, object> lPair in lParams)
			{
				lPairs.Add(lPair.Key + "=" + lPair.Value);
			}

			return " {" + string.Join(", ", lPairs.ToArray()) + "}";
		}

		private void OnApplicationPause(bool lPaused)
		{
			for (int l = 0; l < m_Modules.Count; l++)
			{
				m_Modules[l].ApplicationPaused(lPaused);
			}
		}

		private void OnDestroy()
		{
			for (int l = 0; l < m_Modules.Count; l++)
			{
				m_Modules[l].Dispose();
			}

			m_Modules.Clear();
			if (s_Instance == this)
			{
				s_Instance = null;
			}
		}
	}
}
