namespace BrivaRo.FFBundleManager
{
    /// <summary>
    /// A bundle the manager holds, by name, until it is unloaded.
    /// </summary>
    public class LoadedAssetBundle
    {
        public readonly string m_AssetBundleName;

        public LoadedAssetBundle(string lAssetBundleName)
        {
            m_AssetBundleName = lAssetBundleName;
        }
    }
}
