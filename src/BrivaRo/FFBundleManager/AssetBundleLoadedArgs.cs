namespace BrivaRo.FFBundleManager
{
    /// <summary>
    /// What a load calls back with: the operation holding the asset, and the bundle, which is null
    /// when the load failed (and for a load with no bundle name).
    /// </summary>
    public class AssetBundleLoadedArgs
    {
        public AssetBundleLoadAssetOperation operation;
        public LoadedAssetBundle loadedBundle;
        public string bundleName;
    }
}
