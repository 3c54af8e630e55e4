using UnityEngine;

namespace BrivaRo.FFBundleManager
{
    /// <summary>
    /// A finished asset load; the asset is null when the load failed.
    /// </summary>
    public class AssetBundleLoadAssetOperation
    {
        private Object m_Asset;

        public AssetBundleLoadAssetOperation(Object lAsset)
        {
            m_Asset = lAsset;
        }

        public T GetAsset<T>() where T : Object
        {
            return m_Asset as T;
        }
    }
}
