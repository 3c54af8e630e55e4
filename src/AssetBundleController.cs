/*
 * Sets the shared AssetBundleManager's server base URL and then initializes it, both deferred from
 * Start through InvokeFrameFF.
 */
using BrivaRo.FFBundleManager;
using UnityEngine;

public class AssetBundleController : MonoBehaviour {

    public bool m_LocalManifest;
    public int m_BundleVersion = 1;

   
    // Use this for initialization
    public void Start () {
        this.InvokeFrameFF("DelayInvoke", 1);
    }

    private void DelayInvoke()
    {
        // The build number from BuildConfig fills the {0} slot, so each build reads its own bundle
        // folder.
        SingletonMonoBehaviour<AssetBundleManager>.Instance.OTAServerBaseUrl = string.Format("http://ota.bundles.example:8800/Studio/Project/Dev/Build{0}/AssetBundles", BuildConfig.GetData("BuildNumber"));
        SingletonMonoBehaviour<AssetBundleManager>.Instance.Initialize(AssetBundleManager.ServerType.S3, m_LocalManifest);
    }

}
