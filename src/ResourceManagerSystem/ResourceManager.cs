using UnityEngine;

//--------------------------------------------------------------------------------------//

namespace ResourceManagerSystem
{
    //--------------------------------------------------------------------------------------//

    /// <summary>
    /// The resource drop rates, by bucket: a level names its bucket, and each enemy drop or random
    /// resource pickup rolls against that bucket's rates.
    /// </summary>
    [CreateAssetMenu(menuName = "Controllers/Resource Manager", fileName = "ResourceManager")]
    public class ResourceManager : StaticDataManagerBase<ResourceManager, ResourceManagerCache>
    {
        private const string NO_RESOURCE = "None";

        protected override string Collection
        {
            get { return "meta.StaticData_ResourceManager"; }
        }

        //--------------------------------------------------------------------------------------//

        /// <summary>
        /// Rolls once against the bucket's drop rates, taken in order as chances out of 1, and
        /// answers the resource rolled, or "None" when the roll lands past them all or the bucket
        /// is unknown.
        /// </summary>
        public string PickResource(string lBucketName)
        {
            ResourceDropRateBucket lBucket = m_Cache.GetBucket(lBucketName);
            if (lBucket == null)
            {
                Debug.LogWarning(string.Format("[ResourceManager] No resource drop rate bucket named {0}.", lBucketName));
                return NO_RESOURCE;
            }

            float lRoll = Random.value;
            for (int i = 0; i < lBucket.DropRates.Length; i++)
            {
                lRoll -= lBucket.DropRates[i].DropRate;
                if (lRoll < 0.0f)
                {
                    return lBucket.DropRates[i].ResourceName;
                }
            }

            return NO_RESOURCE;
        }

        //--------------------------------------------------------------------------------------//
    }

    //--------------------------------------------------------------------------------------//
}
