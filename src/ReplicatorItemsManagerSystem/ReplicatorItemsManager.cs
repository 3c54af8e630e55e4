using System.Collections.Generic;
using UnityEngine;
using StoreManagerSystem;

//--------------------------------------------------------------------------------------//

namespace ReplicatorItemsManagerSystem
{
    //--------------------------------------------------------------------------------------//

    /// <summary>
    /// The store items each replicator machine offers, by bucket: a machine names its bucket and
    /// shows one item picked from it.
    /// </summary>
    [CreateAssetMenu(menuName = "Controllers/Replicator Items Manager", fileName = "ReplicatorItemsManager")]
    public class ReplicatorItemsManager : StaticDataManagerBase<ReplicatorItemsManager, ReplicatorItemsManagerCache>
    {
        protected override string Collection
        {
            get { return "meta.StaticData_ReplicatorItemsManager"; }
        }

        //--------------------------------------------------------------------------------------//

        /// <summary>
        /// Picks one of the bucket's items at random among those the store holds and the player
        /// can still buy (a non-consumable already bought is left out); null when there is none or
        /// the bucket is unknown.
        /// </summary>
        public StoreItem PickReplicatorItem(string lBucketName)
        {
            ReplicatorItemBucket lBucket = m_Cache.GetBucket(lBucketName);
            if (lBucket == null)
            {
                Debug.LogWarning(string.Format("[ReplicatorItemsManager] No replicator item bucket named {0}.", lBucketName));
                return null;
            }

            List<StoreItem> lAvailableItems = new List<StoreItem>();
            for (int i = 0; i < lBucket.Items.Length; i++)
            {
                StoreItemID lStoreItemID = lBucket.Items[i].StoreItemID;
                if (lStoreItemID == null)
                {
                    continue;
                }

                StoreItem lStoreItem = ZenveVio.Singleton<StoreDataManager>.Instance.GetStoreItem(lStoreItemID);
                if (lStoreItem != null && !lStoreItem.NonConsumablePurchased)
                {
                    lAvailableItems.Add(lStoreItem);
                }
            }

            if (lAvailableItems.Count == 0)
            {
                return null;
            }

            return lAvailableItems[Random.Range(0, lAvailableItems.Count)];
        }

        //--------------------------------------------------------------------------------------//
    }

    //--------------------------------------------------------------------------------------//
}
