using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrivaRo.FFBundleManager
{
    /// <summary>
    /// Loads assets by bundle and asset name and calls back on a later frame, in the order the loads
    /// were asked for. There is no bundle server: the asset of bundle "b" named "a" is looked up
    /// under Resources as "b/a"; when it is not there the load calls back without a bundle and
    /// GetDownloadError names the failure. A load with no bundle name loads nothing and calls back
    /// once the loads before it have called back.
    /// </summary>
    public class AssetBundleManager : SingletonMonoBehaviour<AssetBundleManager>
    {
        public enum LogMode
        {
            JustErrors,
            All
        }

        public enum LoadOptions
        {
            None,
            CanSkip
        }

        public enum ServerType
        {
            S3
        }

        /// <summary>
        /// One asked-for load, waiting for the frame after the one it was asked on.
        /// </summary>
        private class LoadRequest
        {
            public string m_BundleName;
            public string m_AssetName;
            public Type m_Type;
            public int m_FrameRequested;
            public Action<AssetBundleLoadedArgs> m_Callback;
        }

        /// <summary>
        /// Messages go here; null means the engine's own log handler.
        /// </summary>
        public ILogHandler logHandler;
        public LogMode logMode = LogMode.JustErrors;

        private string m_OTAServerBaseUrl;
        private ServerType m_ServerType;

        private List<LoadRequest> m_Requests = new List<LoadRequest>();
        private Dictionary<string, LoadedAssetBundle> m_LoadedBundles = new Dictionary<string, LoadedAssetBundle>();
        private Dictionary<string, string> m_DownloadErrors = new Dictionary<string, string>();

        public string OTAServerBaseUrl
        {
            get
            {
                return m_OTAServerBaseUrl;
            }
            set
            {
                m_OTAServerBaseUrl = value;
            }
        }

        public void Initialize(ServerType lServerType, bool lLocalManifest)
        {
            m_ServerType = lServerType;
            Log(LogType.Log, string.Format("Initialize {0} at {1} (local manifest {2}); no bundle server is reachable, assets load from Resources.", m_ServerType, m_OTAServerBaseUrl, lLocalManifest));
        }

        public void LoadAssetAsync(string lBundleName, string lAssetName, Type lType, int lPriority, Action<AssetBundleLoadedArgs> lCallback)
        {
            AddRequest(lBundleName, lAssetName, lType, lCallback);
        }

        public void LoadAssetAsync(string lBundleName, string lAssetName, Type lType, LoadOptions lOptions, Action<AssetBundleLoadedArgs> lCallback)
        {
            AddRequest(lBundleName, lAssetName, lType, lCallback);
        }

        /// <summary>
        /// 1 once the bundle has loaded, 0 while it is waiting or after it failed.
        /// </summary>
        public float GetLoadingProgress(string lBundleName)
        {
            if (lBundleName != null && m_LoadedBundles.ContainsKey(lBundleName))
            {
                return 1f;
            }

            return 0f;
        }

        /// <summary>
        /// The failure of the bundle's last load, or null when it did not fail.
        /// </summary>
        public string GetDownloadError(string lBundleName)
        {
            string lError;
            if (lBundleName != null && m_DownloadErrors.TryGetValue(lBundleName, out lError))
            {
                return lError;
            }

            return null;
        }

        /// <summary>
        /// Forgets the bundle and its failure, so a later load of it runs again.
        /// </summary>
        public void UnloadAssetBundle(string lBundleName)
        {
            if (lBundleName == null)
            {
                return;
            }

            m_LoadedBundles.Remove(lBundleName);
            m_DownloadErrors.Remove(lBundleName);
            Log(LogType.Log, "Unloaded " + lBundleName);
        }

        private void AddRequest(string lBundleName, string lAssetName, Type lType, Action<AssetBundleLoadedArgs> lCallback)
        {
            LoadRequest lRequest = new LoadRequest();
            lRequest.m_BundleName = lBundleName;
            lRequest.m_AssetName = lAssetName;
            lRequest.m_Type = lType;
            lRequest.m_FrameRequested = Time.frameCount;
            lRequest.m_Callback = lCallback;
            m_Requests.Add(lRequest);
        }

        /// <summary>
        /// Finishes the loads asked for on earlier frames; loads asked for by their callbacks wait
        /// for the next frame.
        /// </summary>
        private void Update()
        {
            while (m_Requests.Count > 0 && m_Requests[0].m_FrameRequested < Time.frameCount)
            {
                LoadRequest lRequest = m_Requests[0];
                m_Requests.RemoveAt(0);

                AssetBundleLoadedArgs lArgs = Load(lRequest);
                if (lRequest.m_Callback != null)
                {
                    lRequest.m_Callback(lArgs);
                }
            }
        }

        private AssetBundleLoadedArgs Load(LoadRequest lRequest)
        {
            AssetBundleLoadedArgs lArgs = new AssetBundleLoadedArgs();
            lArgs.bundleName = lRequest.m_BundleName;

            if (lRequest.m_BundleName == null)
            {
                return lArgs;
            }

            string lPath = lRequest.m_BundleName + "/" + lRequest.m_AssetName;
            UnityEngine.Object lAsset = Resources.Load(lPath, lRequest.m_Type ?? typeof(UnityEngine.Object));
            lArgs.operation = new AssetBundleLoadAssetOperation(lAsset);

            if (lAsset == null)
            {
                string lError = string.Format("Bundle {0} could not be downloaded: no bundle server is reachable, and Resources has no {1}.", lRequest.m_BundleName, lPath);
                m_DownloadErrors[lRequest.m_BundleName] = lError;
                Log(LogType.Error, lError);
                return lArgs;
            }

            LoadedAssetBundle lBundle;
            if (!m_LoadedBundles.TryGetValue(lRequest.m_BundleName, out lBundle))
            {
                lBundle = new LoadedAssetBundle(lRequest.m_BundleName);
                m_LoadedBundles[lRequest.m_BundleName] = lBundle;
            }
            m_DownloadErrors.Remove(lRequest.m_BundleName);
            lArgs.loadedBundle = lBundle;
            Log(LogType.Log, "Loaded " + lPath);

            return lArgs;
        }

        private void Log(LogType lLogType, string lMessage)
        {
            if (lLogType != LogType.Error && logMode != LogMode.All)
            {
                return;
            }

            ILogHandler lHandler = logHandler ?? Debug.unityLogger.logHandler;
            lHandler.LogFormat(lLogType, this, "[AssetBundleManager] {0}", lMessage);
        }
    }
}
