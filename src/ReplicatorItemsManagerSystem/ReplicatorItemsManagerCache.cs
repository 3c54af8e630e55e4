/*
 * Holds the serialized replicator item buckets and finds one by name. Both classes are versioned
 * with fsObject, so fsSerializer writes their version and refuses data under another one.
 * Initialize does nothing, so the cache is ready once its fields are filled.
 */
using UnityEngine;
using ZenveVio.FullSerializer;
using StoreManagerSystem;

//--------------------------------------------------------------------------------------//

namespace ReplicatorItemsManagerSystem
{
    //--------------------------------------------------------------------------------------//

    /// <summary>
    /// The store items, by ID, that the machines naming this bucket offer.
    /// </summary>
    [fsObject("ReplicatorItemBucket.v1")]
    public class ReplicatorItemBucket
    {
        [SerializeField] private string m_BucketName;
        /// <summary>
        /// Starts empty, so Items is non-null when the data omits it, as the serializer leaves
        /// missing fields untouched.
        /// </summary>
        [SerializeField] private StoreItemIDField[] m_Items = new StoreItemIDField[0];

        public string BucketName { get { return m_BucketName; } }
        public StoreItemIDField[] Items { get { return m_Items; } }
    }

    //--------------------------------------------------------------------------------------//

    [fsObject("ReplicatorItemsManagerCache.v1")]
    public class ReplicatorItemsManagerCache : IInitializable
    {
        [SerializeField]
        private ReplicatorItemBucket[] m_Buckets;

        public ReplicatorItemsManagerCache()
        {
            // Empty rather than null for the same reason as a bucket's items.
            m_Buckets = new ReplicatorItemBucket[0];
        }

        // IInitializable
        public void Initialize()
        {
        }

        //--------------------------------------------------------------------------------------//

        /// <summary>
        /// The first bucket with the name, or null.
        /// </summary>
        public ReplicatorItemBucket GetBucket(string lBucketName)
        {
            // Covers data that sets the buckets to JSON null.
            if (m_Buckets == null)
            {
                return null;
            }

            for (int i = 0; i < m_Buckets.Length; i++)
            {
                // String == is ordinal and case-sensitive; a null name matches a bucket whose name
                // is null.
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
