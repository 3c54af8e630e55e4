/*
 * Keeps the store fronts and a list of purchases still waiting on the in-app purchase provider.
 * Init stores the fronts, hooks PurchaseComplete to IAPManager.Provider.OnPurchaseComplete and
 * asks the provider to prepare them. Purchase queues a pending entry holding the caller's
 * callback, then hands the item to the provider. When the provider reports back, PurchaseComplete
 * grants rewards through the subclass's ProcessItemRewards on success, then runs and removes the
 * matching pending entry. The lookup methods are linear scans over m_StoreFronts and each front's
 * Items, and each returns the first match.
 */
using EvneDor.Store.Core;
using System.Collections.Generic;
using UnityEngine;

namespace BrivaRo.Store
{
  public abstract class StoreManagerBase
  {
    /// <summary>
    /// Purchase refuses to start anything while this is false.
    /// </summary>
    public bool IsInitialized { get; protected set; }

    /// <summary>
    /// Set by Init. Until then it can be null, and the lookups that check it return null.
    /// </summary>
    protected StoreFront[] m_StoreFronts;

    /// <summary>
    /// One purchase the provider has not answered yet, paired with the callback to run when it
    /// does.
    /// </summary>
    private class PendingPurchase
    {
      public StoreItem Item;
      public IAPManager.IAPProvider.PurchaseCompleteHandler OnComplete;
    }

    /// <summary>
    /// Kept oldest first. Entries are matched by item id, so two purchases of the same item are
    /// answered in the order they were queued.
    /// </summary>
    private List<PendingPurchase> m_PendingPurchases;

    /// <summary>
    /// Called when a connection has been established and store fronts are ready for use.
    /// </summary>
    /// <param name="lStoreFronts"></param>
    public virtual void Init(StoreFront[] lStoreFronts)
    {
      m_StoreFronts = lStoreFronts;
      // Init replaces the list, so entries queued before a second Init are dropped and their
      // callbacks never run.
      m_PendingPurchases = new List<PendingPurchase>();

      // Handle Purchase Events
      if (IAPManager.Provider != null)
      {
        // Removing before adding keeps exactly one subscription when Init runs more than once.
        // Removing a handler that was never added does nothing.
        IAPManager.Provider.OnPurchaseComplete -= PurchaseComplete;
        IAPManager.Provider.OnPurchaseComplete += PurchaseComplete;

        IAPManager.Provider.Prepare(lStoreFronts);
      }
      else
      {
        Debug.LogError("Unable to Initialize StoreManager, IAPManager must be initialized first.");
      }

      IsInitialized = true;
    }

    /// <summary>
    /// The provider calls this for both outcomes. Rewards are granted only when Success is true,
    /// and before the caller's callback runs. The pending entry is cleared either way, so failures
    /// still reach the caller with Success false.
    /// </summary>
    public void PurchaseComplete(IAPManager.IAPProvider.PurchaseResult lPurchase)
    {
      if (lPurchase.Success)
      {
        ProcessItemRewards(lPurchase.Item);
      }

      _DequeuePurchase(lPurchase);
    }

    public virtual void Purchase(StoreItem lItem, IAPManager.IAPProvider.PurchaseCompleteHandler lOnComplete = null)
    {
      if (lItem == null)
      {
        Debug.LogError("Unable to purchase item. Provided item was null.");
        return;
      }

      if (!IsInitialized)
      {
        Debug.LogError("Unable to purchase item. StoreManager not initialized.");
        return;
      }

      // Only items whose first cost is an InAppPurchaseCost go through the provider. For any other
      // item this method does nothing and lOnComplete is never called.
      if (lItem.Costs != null && lItem.Costs.Length >= 1 && lItem.Costs[0] is InAppPurchaseCost)
      {
        // The entry is queued before the provider is asked, so a result reported from inside
        // Provider.Purchase still finds it.
        EnqueuePurchase(lItem, lOnComplete);
        IAPManager.Provider.Purchase(lItem);
      }
    }

    /// <summary>
    /// Creates the list on demand, so a subclass can queue an entry even before Init has run.
    /// </summary>
    protected void EnqueuePurchase(StoreItem lItem, IAPManager.IAPProvider.PurchaseCompleteHandler lOnComplete = null)
    {
      PendingPurchase lNewElement = new PendingPurchase()
      {
        Item = lItem,
        OnComplete = lOnComplete
      };

      if (m_PendingPurchases == null)
      {
        m_PendingPurchases = new List<PendingPurchase>();
      }
      m_PendingPurchases.Add(lNewElement);
    }

    /// <summary>
    /// Finds the first pending entry whose item id matches the result, runs its callback and
    /// removes it. A result with no matching entry is ignored here, after PurchaseComplete has
    /// already granted its rewards.
    /// </summary>
    private void _DequeuePurchase(IAPManager.IAPProvider.PurchaseResult lPurchase)
    {
      if (m_PendingPurchases != null)
      {
        for (int i = 0; i < m_PendingPurchases.Count; ++i)
        {
          if (m_PendingPurchases[i].Item.ItemId == lPurchase.Item.ItemId)
          {
            if (m_PendingPurchases[i].OnComplete != null)
            {
              m_PendingPurchases[i].OnComplete(lPurchase);
            }
            // Removing and breaking at once clears only one entry per result. With two pending
            // entries for item 7, the first result answers the older one and the second stays
            // queued.
            m_PendingPurchases.RemoveAt(i);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Gets the store front with the provided name.
    /// </summary>
    /// <param name="lName"></param>
    /// <returns></returns>
    public StoreFront GetStoreFront(string lName)
    {
      // Names are compared with string.Equals, which is exact and case-sensitive. Null slots are
      // skipped and the first front with the name wins.
      if (m_StoreFronts != null)
      {
        for (int i = 0; i < m_StoreFronts.Length; ++i)
        {
          if (m_StoreFronts[i] == null)
          {
            continue;
          }
          if (m_StoreFronts[i].Name.Equals(lName))
          {
            return m_StoreFronts[i];
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Same scan as the name version, comparing StoreFrontId instead.
    /// </summary>
    public StoreFront GetStoreFront(int lStoreId)
    {
      if (m_StoreFronts != null)
      {
        for (int i = 0; i < m_StoreFronts.Length; ++i)
        {
          if (m_StoreFronts[i] == null)
          {
            continue;
          }
          if (m_StoreFronts[i].StoreFrontId == lStoreId)
          {
            return m_StoreFronts[i];
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Faster to retrieve a store item by id, strings are painful
    /// </summary>
    /// <param name="lItemId"></param>
    /// <returns></returns>
    public StoreFront GetStoreFrontByItemId(int lItemId)
    {
      // Returns the first front, in array order, whose Items holds lItemId, so an item listed in
      // several fronts reports the earliest one.
      for (int i = 0; i < m_StoreFronts.Length; ++i)
      {
        StoreFront lStoreFront = m_StoreFronts[i];
        if (lStoreFront != null)
        {
          for (int j = 0; j < lStoreFront.Items.Length; ++j)
          {
            if (lStoreFront.Items[j].ItemId == lItemId)
            {
              return lStoreFront;
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Retrieves a store item from *any* of the stores using the provided name.
    /// </summary>
    /// <param name="lName"></param>
    /// <returns></returns>
    public StoreItem GetStoreItem(string lName)
    {
      // Asks the per-front overload for each front in order, so the first front holding a matching
      // name supplies the result.
      if (m_StoreFronts != null)
      {
        for (int i = 0; i < m_StoreFronts.Length; ++i)
        {
          if (m_StoreFronts[i] == null)
          {
            continue;
          }

          StoreItem lStoreItem = GetStoreItem(lName, m_StoreFronts[i]);
          if (lStoreItem != null)
          {
            return lStoreItem;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Retrieves a store item from *any* of the stores using the provided item id.
    /// Faster than the name alternative.
    /// </summary>
    /// <param name="lItemId"></param>
    /// <returns></returns>
    public StoreItem GetStoreItem(int lItemId)
    {
      // Same search as the name version, by ItemId.
      if (m_StoreFronts != null)
      {
        for (int i = 0; i < m_StoreFronts.Length; ++i)
        {
          if (m_StoreFronts[i] == null)
          {
            continue;
          }

          StoreItem lStoreItem = GetStoreItem(lItemId, m_StoreFronts[i]);
          if (lStoreItem != null)
          {
            return lStoreItem;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Retrieves a store item from the provided store using its name.
    /// </summary>
    /// <param name="lName"></param>
    /// <returns></returns>
    public StoreItem GetStoreItem(string lName, StoreFront lStoreFront)
    {
      // Null items are skipped, and names are compared exactly and case-sensitively.
      if (lStoreFront != null)
      {
        for (int i = 0; i < lStoreFront.Items.Length; ++i)
        {
          if (lStoreFront.Items[i] == null)
          {
            continue;
          }

          if (lStoreFront.Items[i].Name.Equals(lName))
          {
            return lStoreFront.Items[i];
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Retrieves a store item from the provided store with the given item id.
    /// Faster than the name version.
    /// </summary>
    /// <param name="lItemId"></param>
    /// <returns></returns>
    public StoreItem GetStoreItem(int lItemId, StoreFront lStoreFront)
    {
      // Returns null when lStoreFront is null or no item carries lItemId.
      if (lStoreFront != null)
      {
        for (int i = 0; i < lStoreFront.Items.Length; ++i)
        {
          if (lStoreFront.Items[i] == null)
          {
            continue;
          }

          if (lStoreFront.Items[i].ItemId == lItemId)
          {
            return lStoreFront.Items[i];
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Gets the index of the store item, or -1 if not found.
    /// </summary>
    /// <param name="lItemId"></param>
    /// <returns></returns>
    public int GetStoreItemIndex(int lItemId, StoreFront lStoreFront)
    {
      // The index points into lStoreFront.Items, so it only means something for that same front.
      if (lStoreFront != null)
      {
        for (int i = 0; i < lStoreFront.Items.Length; ++i)
        {
          if (lStoreFront.Items[i].ItemId == lItemId)
          {
            return i;
          }
        }
      }
      return -1;
    }

    /// <summary>
    /// Grants what lItem gives. Only PurchaseComplete calls it, and only for successful results.
    /// </summary>
    public abstract void ProcessItemRewards(StoreItem lItem);
  }
}
