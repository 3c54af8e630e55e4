/*
 * Holds the serialized buckets of resource drop rates and finds one by name. Each bucket lists
 * resource names with float rates; nothing here sums, checks or draws from the rates, which are
 * returned as read. All three classes carry fsObject versions, which fsSerializer writes and
 * checks when reading.
 */
using UnityEngine;
using ZenveVio.FullSerializer;

//--------------------------------------------------------------------------------------//

namespace ResourceManagerSystem
{
    //--------------------------------------------------------------------------------------//

    /// <summary>
    /// One resource and its chance, out of 1, of being the one dropped.
    /// </summary>
    [fsObject("ResourceDropRate.v1")]
    public class ResourceDropRate
    {
        [SerializeField] private string m_ResourceName;
        [SerializeField] private float m_DropRate;

        public string ResourceName { get { return m_ResourceName; } }
        public float DropRate { get { return m_DropRate; } }
    }

    //--------------------------------------------------------------------------------------//

    /// <summary>
    /// The drop rates that the levels naming this bucket use.
    /// </summary>
    [fsObject("ResourceDropRateBucket.v1")]
    public class ResourceDropRateBucket
    {
        [SerializeField] private string m_BucketName;
        /// <summary>
        /// Starts empty, so DropRates is non-null when the data omits it; the serializer makes the
        /// object through its constructor and leaves missing fields alone.
        /// </summary>
        [SerializeField] private ResourceDropRate[] m_DropRates = new ResourceDropRate[0];

        public string BucketName { get { return m_BucketName; } }
        public ResourceDropRate[] DropRates { get { return m_DropRates; } }
    }

    //--------------------------------------------------------------------------------------//

    [fsObject("ResourceManagerCache.v1")]
    public class ResourceManagerCache : IInitializable
    {
        [SerializeField]
        private ResourceDropRateBucket[] m_Buckets;

        public ResourceManagerCache()
        {
            // The same holds for m_Buckets, which an absent field leaves empty.
            m_Buckets = new ResourceDropRateBucket[0];
        }

        // IInitializable
        public void Initialize()
        {
        }

        //--------------------------------------------------------------------------------------//

        /// <summary>
        /// The first bucket with the name, or null.
        /// </summary>
        public ResourceDropRateBucket GetBucket(string lBucketName)
        {
            // Reached when the data gives the buckets as JSON null.
            if (m_Buckets == null)
            {
                return null;
            }

            for (int i = 0; i < m_Buckets.Length; i++)
            {
                // The first match wins when names repeat; == compares ordinally, so names
                // differing only in case do not match.
                if (m_Buckets[i].BucketName == lBucketName)
                {
                    return m_Buckets[i];
                }
            }

            return null;
        }

        //--------------------------------------------------------------------------------------//
    }

    //--------------------------------------------------------------------------------------//
}
