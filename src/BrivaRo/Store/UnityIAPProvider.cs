/*
 * Connects Unity's purchasing system to IAPManager.IAPProvider. Unity calls OnInitialized with the
 * controller and extensions that IsInitialized checks. Purchase either triggers at once or after
 * an unscaled-time wait in a coroutine. Results come back through ProcessPurchase or
 * OnPurchaseFailed: ProcessPurchase always answers Pending and passes the product to
 * _VerifyPurchase, which may check a Google receipt through m_FuzzNetter first. Every result goes
 * to _OnPurchaseComplete, and a successful one is confirmed with the store only afterwards.
 * m_ItemIdMapping, keyed by store product id, must be filled before any result arrives.
 */
using EvneDor;
using EvneDor.SimpleIAP.SimpleVerification;
using EvneDor.Store.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;

namespace BrivaRo.Store
{
  /// <summary>
  /// Implements the Unity IAPProvier system
  /// </summary>
  public partial class UnityIAPProvider : IAPManager.IAPProvider, IStoreListener
  {
    /// <summary>
    /// Seconds to wait before a purchase starts. Zero or less starts it immediately.
    /// </summary>
    [SerializeField]
    private float m_PurchaseDelay;

    [SerializeField]
    private DebugResponseMode m_EditorResponseTest = DebugResponseMode.Success;
    /// <summary>
    /// Sends the receipt verification request built in _VerifyPurchase.
    /// </summary>
    private BasicFuzzNetter m_FuzzNetter;

    public static bool VerifyAppleReceipts = false;
    /// <summary>
    /// When false, _VerifyPurchase accepts every purchase without a server check, whatever the
    /// platform.
    /// </summary>
    public static bool VerifyGoogleReceipts = false;

    public enum DebugResponseMode
    {
      Success,
      ExistingPurchasePending,
      ProductUnavailable,
      PurchasingUnavailable,
      SignatureInvalid,
      UserCancelled,
      PaymentDeclined,
      Unknown,
    }

    /// <summary>
    /// Both stay null until OnInitialized runs. IsInitialized depends on them, and so do Purchase
    /// and RestorePurchases.
    /// </summary>
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;
    /// <summary>
    /// Maps a store product id to its StoreItem. Results whose product id is missing are logged and
    /// not reported.
    /// </summary>
    private Dictionary<string, StoreItem> m_ItemIdMapping;

    public override bool IsInitialized()
    {
      return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Any exception, including one caused by a null lItem, is logged here and not rethrown.
    /// </summary>
    public override void Purchase(StoreItem lItem)
    {
      try
      {
        if (IsInitialized())
        {
          if (m_PurchaseDelay <= 0f)
          {
            _InternalPurchaseTrigger(lItem);
          }
          else
          {
            // The coroutine reads m_PurchaseDelay every frame, so calling SetPurchaseDelay during
            // the wait moves its end.
            StartCoroutine(_EmulateDelay(lItem));
          }
        }
        else
        {
          Debug.LogError(string.Format("Unable to purchase item '{0}', IAPManager not initialized.", lItem.Name));
        }
      }
      catch (Exception ex)
      {
        Debug.LogError("Exception occured during purchase attempt: " + ex);
      }
    }

    /// <summary>
    /// completeCallback gets the store's result on Apple players and true at once on Android, the
    /// Windows player and the macOS editor. It is not called on other platforms or when the
    /// provider is not initialized.
    /// </summary>
    public override void RestorePurchases(Action<bool> completeCallback)
    {
      if (!IsInitialized())
      {
        Debug.Log("Unable to restore purchases, UnityPurchaseManager has not initialized.");
        return;
      }

      // Fetch the Apple store-specific subsystem.
      if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
      {
        // Begin the asychronous process of restoring purchases. Expect a confirmation response in the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
        Debug.Log("RestorePurchases started ...");

        var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
        apple.RestoreTransactions((result) =>
        {
          if (completeCallback != null)
          {
            completeCallback(result);
          }
          Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
        });
      }
      else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor)
      {
        // NOT SUPPORTED
        Debug.LogError("NOT SUPPORTED restoring purchases on this platform.");
        if (completeCallback != null)
        {
          // Treat as success - no purchases made on this platform
          completeCallback(true);
        }
      }
      else
      {
        Debug.Log("No explicit process required for restoring purchases on this platform.");
      }
    }

    /// <summary>
    /// Returns the store's localized price text. Returns null when Unity has not initialized or no
    /// product has that id.
    /// </summary>
    public override string GetCostOfItem(string lItemId)
    {
      if (m_StoreController != null)
      {
        var product = m_StoreController.products.WithID(lItemId);
        if (product != null)
        {
          return product.metadata.localizedPriceString;
        }
      }
      return null;
    }

    #region StoreListener

    /// <summary>
    /// Only logs. The controller stays null, so IsInitialized keeps refusing later purchases.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason lError)
    {
      Debug.LogError("Error initializing purchase system: " + lError);
      // Purchasing has failed to initialize. Check InitializationFailureReason for more information.
    }

    public void OnInitialized(IStoreController lController, IExtensionProvider lExtensionProvider)
    {
      // Unity purchasing is now ready for use - fetch the store controllers and cache!
      Debug.Log("Successfully initialized the purchase system.");

      m_StoreController = lController;
      m_StoreExtensionProvider = lExtensionProvider;
    }

    /// <summary>
    /// Also called from the verification callback to report rejected receipts. Builds a failed
    /// PurchaseResult with no receipt and the reason as text.
    /// </summary>
    public void OnPurchaseFailed(Product lProduct, PurchaseFailureReason lReason)
    {
      Debug.LogError(string.Format("Purchase Failed for '{0}': {1}", lProduct.definition.id, lReason));

      if (m_ItemIdMapping.ContainsKey(lProduct.definition.id))
      {
        PurchaseResult lPurchaseResult = new PurchaseResult();
        lPurchaseResult.Success = false;
        lPurchaseResult.Error = lReason.ToString();
        lPurchaseResult.Item = m_ItemIdMapping[lProduct.definition.id];
        lPurchaseResult.LocalPrice = lProduct.metadata.localizedPrice;
        lPurchaseResult.PlatformSpecificId = lProduct.definition.storeSpecificId;
        lPurchaseResult.Receipt = null;

        _OnPurchaseComplete(lPurchaseResult);
      }
      else
      {
        Debug.LogError(string.Format("Purchase failed but could not find store item with matching id '{0}'", lProduct.definition.id));
      }
    }

    /// <summary>
    /// Returning Pending tells Unity not to finish the transaction yet. Only ConfirmPendingPurchase
    /// in _ProcessPurchaseSuccess finishes it, so products without a mapping are never confirmed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs lResultArgs)
    {
      // A consumable product has been purchased by this user.
      if (m_ItemIdMapping.ContainsKey(lResultArgs.purchasedProduct.definition.id))
      {
        _VerifyPurchase(lResultArgs);
      }
      else
      {
        Debug.LogError(string.Format("Purchase returned but could not find StoreItem with matching id '{0}'", lResultArgs.purchasedProduct.definition.id));
      }

      return PurchaseProcessingResult.Pending;
    }

    /// <summary>
    /// Either verifies asynchronously or accepts at once. Each path reports one result to
    /// _OnPurchaseComplete.
    /// </summary>
    private void _VerifyPurchase(PurchaseEventArgs lResultArgs)
    {
      if (VerifyGoogleReceipts)
      {
        VerifyGooglePlayReceipt lVerifyRequest = new VerifyGooglePlayReceipt(IAPManager.GetBas64ReceiptPayload(lResultArgs.purchasedProduct.receipt));

        lVerifyRequest.fuzznetRequestCompleteCallback = (lResponse) =>
        {
          if (lResponse.fuzznetError != null)
          {
            // An error of some sort occured
            if (lResponse.fuzznetError is FuzznetNetworkAccessError)
            {
              // Network error, leave the purchase pending so it is delivered and verified again later.
              Debug.Log("[InAppPurchase] Unable to reach server for Google verification, purchase left pending until it can be verified.");
              // Listeners get a failed result with reason Unknown now, even though the store
              // purchase is not confirmed.
              OnPurchaseFailed(lResultArgs.purchasedProduct, PurchaseFailureReason.Unknown);
            }
            else
            {
              // Problem sent by the server, could well be invalid receipt
              Debug.Log("[InAppPurchase] Google purchase failure - receipt rejected by FuzzNet verification server.");
              OnPurchaseFailed(lResultArgs.purchasedProduct, PurchaseFailureReason.SignatureInvalid);
            }
          }
          else
          {
            // Make sure receipt is valid
            if (lVerifyRequest.IsConfirmedAndProperlySigned ?? false)
            {
              Debug.Log("[InAppPurchase] Google Receipt verified, is valid, signing also valid.");
              _ProcessPurchaseSuccess(lResultArgs);
            }
            else
            {
              // A null IsConfirmedAndProperlySigned is treated like false and lands here.
              Debug.Log("[InAppPurchase] Google purchase failure - receipt verification check is not properly signed (or is invalid receipt).");
              OnPurchaseFailed(lResultArgs.purchasedProduct, PurchaseFailureReason.SignatureInvalid);
            }
          }
        };

        // The option asks for network failures to come back through fuzznetError, which the
        // callback checks first to separate them from server rejections.
        m_FuzzNetter.Send(lVerifyRequest, new BasicFuzzNetter.Options { networkErrorAsFuzzNetError = true });
      }
      else
      {
        Debug.LogError("Receipt verification disabled for this platform, will not verify purchase");
        _ProcessPurchaseSuccess(lResultArgs);

        // Do not verify, just do we would normally do
      }
    }

    /// <summary>
    /// The result is reported before ConfirmPendingPurchase, so if the completion path throws, the
    /// purchase is never confirmed and stays pending. Both callers have already checked that the
    /// product id is in m_ItemIdMapping.
    /// </summary>
    private void _ProcessPurchaseSuccess(PurchaseEventArgs lResultArgs)
    {
      PurchaseResult lPurchaseResult = new PurchaseResult();
      lPurchaseResult.Success = true;
      lPurchaseResult.Error = null;
      lPurchaseResult.Item = m_ItemIdMapping[lResultArgs.purchasedProduct.definition.id];
      lPurchaseResult.LocalPrice = lResultArgs.purchasedProduct.metadata.localizedPrice;
      lPurchaseResult.PlatformSpecificId = lResultArgs.purchasedProduct.definition.storeSpecificId;
      lPurchaseResult.Receipt = lResultArgs.purchasedProduct.receipt;

      _OnPurchaseComplete(lPurchaseResult);

      m_StoreController.ConfirmPendingPurchase(lResultArgs.purchasedProduct);
    }

    #endregion

    /// <summary>
    /// Affects the next Purchase and any delay already running.
    /// </summary>
    public void SetPurchaseDelay(float lDelayInSeconds)
    {
      m_PurchaseDelay = lDelayInSeconds;
    }

    /// <summary>
    /// Emulates a real time delay - mostly used for test purposes
    /// </summary>
    /// <param name="lItem"></param>
    /// <returns></returns>
    private IEnumerator _EmulateDelay(StoreItem lItem)
    {
      Debug.LogWarning(string.Format("Emulating delay on purchase of item {0} for {1} seconds", lItem.Name, m_PurchaseDelay));

      // Adds up Time.unscaledDeltaTime so the wait still advances when Time.timeScale is zero. A 2
      // second delay at 60 frames per second yields about 120 times.
      float lTime = 0f;
      while (lTime < m_PurchaseDelay)
      {
        lTime += Time.unscaledDeltaTime;
        yield return null;
      }

      _InternalPurchaseTrigger(lItem);
    }
  }
}
