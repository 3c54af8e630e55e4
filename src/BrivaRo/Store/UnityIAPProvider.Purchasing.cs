using EvneDor;
using EvneDor.Store.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace BrivaRo.Store
{
  public partial class UnityIAPProvider
  {
    /// <summary>
    /// Maps every real-money item of the store fronts by its product id (the item's name) and
    /// starts Unity purchasing with those products; OnInitialized arrives later. Called again on a
    /// new connection, it refreshes the map and keeps the store it already has.
    /// </summary>
    public override void Prepare(StoreFront[] lStoreFronts)
    {
      m_FuzzNetter = ConnectivityMonitor.Primary.FuzzNetter;
      m_ItemIdMapping = new Dictionary<string, StoreItem>();

      var lBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

      for (int i = 0; i < lStoreFronts.Length; i++)
      {
        StoreItem[] lItems = lStoreFronts[i].Items;
        if (lItems == null)
        {
          continue;
        }

        for (int j = 0; j < lItems.Length; j++)
        {
          StoreItem lItem = lItems[j];
          // The same item may sit in several store fronts; it is one product.
          if (!_IsInAppPurchase(lItem) || m_ItemIdMapping.ContainsKey(lItem.Name))
          {
            continue;
          }

          m_ItemIdMapping.Add(lItem.Name, lItem);
          lBuilder.AddProduct(lItem.Name, lItem.Consumable ? ProductType.Consumable : ProductType.NonConsumable);
        }
      }

      if (!IsInitialized())
      {
        UnityPurchasing.Initialize(this, lBuilder);
      }
    }

    /// <summary>
    /// Asks the store to buy the item's product; the answer comes back through ProcessPurchase
    /// or OnPurchaseFailed. An item the store does not sell fails at once.
    /// </summary>
    private void _InternalPurchaseTrigger(StoreItem lItem)
    {
      Product lProduct = m_StoreController.products.WithID(lItem.Name);

      if (lProduct != null && lProduct.availableToPurchase)
      {
        Debug.Log(string.Format("Purchasing product '{0}'", lProduct.definition.id));
        m_StoreController.InitiatePurchase(lProduct);
      }
      else
      {
        Debug.LogError(string.Format("Unable to purchase item '{0}', the store does not offer it.", lItem.Name));

        PurchaseResult lPurchaseResult = new PurchaseResult();
        lPurchaseResult.Success = false;
        lPurchaseResult.Error = PurchaseFailureReason.ProductUnavailable.ToString();
        lPurchaseResult.Item = lItem;

        _OnPurchaseComplete(lPurchaseResult);
      }
    }

    private static bool _IsInAppPurchase(StoreItem lItem)
    {
      return lItem != null && lItem.Costs != null && lItem.Costs.Length > 0 && lItem.Costs[0] is InAppPurchaseCost;
    }
  }
}
