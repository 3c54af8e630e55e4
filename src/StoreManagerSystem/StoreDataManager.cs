/*
 * Links the store's static data to Unity IAP and verifies receipts through GameSparks.
 * InitializePurchasing walks every storefront and registers each store item whose first cost item
 * is an IAPCostItem as a consumable product; Unity IAP then answers through OnInitialized or
 * OnInitializeFailed. BuyIAP stores success and failure callbacks under the product ID, shows a
 * loading screen and starts the purchase. ProcessPurchase sends the receipt for verification, and
 * GSReceiptVerificationCallback then runs the stored callback or, when no entry is pending, the
 * matching store item's transaction. Failures close the loading screen and show a localised alert.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.Purchasing;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

using AdvancedInspector;
using System;

namespace StoreManagerSystem
{
    [CreateAssetMenu(menuName = "Controllers/Store Data Manager", fileName = "StoreDataManager")]
    [AdvancedInspector(true, false)]
    public class StoreDataManager : StaticDataManagerBase<StoreDataManager, StoreDataManagerCache>, IStoreListener
    {
        /// <summary>
        /// These are static, so the controller and extension provider are shared by every instance
        /// and set only in OnInitialized. IsInitialized needs both of them to be non-null.
        /// </summary>
        private static IStoreController m_StoreController;
        private static IExtensionProvider m_StoreExtensionProvider;

        ///For quick access to Storefront Items / Or we add to the store items on the fly
        private Dictionary<string, StoreItem> m_IAPItems;
        /// <summary>
        /// Holds purchases started by BuyIAP, keyed by product ID with their callbacks, until their
        /// outcome is handled. m_IAPItems instead maps every IAP product ID to its store item, for
        /// purchases that have no pending entry here.
        /// </summary>
        private Dictionary<string, PurchasedItem> m_PurchasedItems;

        protected override string Collection
        {
            get { return "meta.StaticData_StoreDataManager"; }
        }

        /// <summary>
        /// Purchasing is set up only while no controller has been received, so calling this again
        /// after a successful connection leaves the store alone. The base initialisation always
        /// runs afterwards.
        /// </summary>
        public override void InitializeManager()
        {
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }

            base.InitializeManager();
        }

        public int NumberOfStorefronts
        {
            get { return m_Cache.StorefrontArrayLength; }
        }

        public Storefront GetStorefront(int lStorefrontIndex)
        {
            return m_Cache.GetStorefront(lStorefrontIndex);
        }

        public Storefront GetStorefront(string lStorefrontName)
        {
            return m_Cache.GetStorefront(lStorefrontName);
        }

        /// <summary>
        /// Returns the store's localised price text, or an empty string when the product is unknown
        /// or has no metadata. m_StoreController must already have been set by OnInitialized.
        /// </summary>
        public string GetIAPCost(string lProductID)
        {
            Product lProduct = m_StoreController.products.WithID(lProductID);

            ///If the look up found a product for this device's local store
            if (lProduct != null)
            {
                if (lProduct.metadata == null)
                {
                    Debug.LogError(string.Format("[StoreDataManager] Product with ID '{0}' does not have metadata.", lProductID));
                    return string.Empty;
                }

                return lProduct.metadata.localizedPriceString;
            }
            ///Otherwise something is preventing us from getting info from the store
            else
            {
                Debug.LogError(string.Format("[StoreDataManager] No product with ID '{0}' exists in product list.", lProductID));
            }

            return string.Empty;
        }

        /// <summary>
        /// Searches every storefront in order and returns the first one holding the ID; a miss logs
        /// an error and returns null.
        /// </summary>
        public StoreItem GetStoreItem(StoreItemID lStoreItemID)
        {
            for (int i = 0; i < m_Cache.StorefrontArrayLength; ++i)
            {
                if (m_Cache.GetStorefront(i).GetStoreItem(lStoreItemID) != null)
                {
                    return m_Cache.GetStorefront(i).GetStoreItem(lStoreItemID);
                }
            }

            Debug.LogError("[StoreDataManager] Unable to find Store Item with ID: " + lStoreItemID.ID);
            return null;
        }

        public void InitializePurchasing()
        {
            ///If we have already connected to Purchasing ...
            if (IsInitialized()) return;

            // The lookup tables are rebuilt on every call that gets past the check, so they
            // reflect only the current cache.
            m_PurchasedItems = new Dictionary<string, PurchasedItem>();
            m_IAPItems = new Dictionary<string, StoreItem>();

            List<string> lItems = new List<string>();
            for (int i = 0; i < m_Cache.StorefrontArrayLength; ++i)
            {
                Storefront lStorefront = m_Cache.GetStorefront(i);

                for (int j = 0; j < lStorefront.StoreItemArrayLength; ++j)
                {
                    // Only cost index 0 is inspected, so an item counts as an IAP product only
                    // when its first cost item is an IAPCostItem.
                    IAPCostItem lIAPItem = lStorefront.GetStoreItem(j).GetCostItem(0) as IAPCostItem;

                    if (lIAPItem != null)
                    {
                        lItems.Add(lIAPItem.IAPProductID);
                        // Dictionary.Add throws on a repeated key, so two store items sharing a
                        // product ID stop this method before Unity IAP is started.
                        m_IAPItems.Add(lIAPItem.IAPProductID, lStorefront.GetStoreItem(j));
                    }
                }
            }

            // Uses Unity's standard purchasing module. The connection started below finishes
            // asynchronously through OnInitialized or OnInitializeFailed.
            var lBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            for (int i = 0; i < lItems.Count; ++i)
            {
                // Every product is registered as Consumable, whatever the item grants.
                lBuilder.AddProduct(lItems[i], ProductType.Consumable);
            }

            ///Let's connect to the store services
            UnityPurchasing.Initialize(this, lBuilder);
        }

        private bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        /// <summary>
        /// Drops a pending callback entry; an absent ID does nothing.
        /// </summary>
        public void RemovePurchaseItem(string lProductID)
        {
            m_PurchasedItems.Remove(lProductID);
        }

        /// <summary>
        /// Pushes the loading screen, then stores the callbacks under lProductID before asking the
        /// store to buy. The indexer replaces any entry already pending for the same ID.
        /// </summary>
        public void BuyIAP(string lProductID, System.Action lCallbackSuccess, System.Action lCallbackFailure)
        {
            var popup = ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Push<Game.UI.IAPLoadingScreen>();
            popup.SetProductID(lProductID);

            m_PurchasedItems[lProductID] = new PurchasedItem(lCallbackSuccess, lCallbackFailure);

            BuyProductID(lProductID);
        }

        /// <summary>
        /// Starts the store purchase only when purchasing is initialised and the product exists and
        /// is available. Otherwise it only logs, and the pending entry and loading screen from
        /// BuyIAP stay in place.
        /// </summary>
        private void BuyProductID(string lProductID)
        {
            ///If Purchasing has been initialized ...
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(lProductID);

                ///If the look up found a product for this device's local store and that product is ready to be sold ...
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        /// <summary>
        /// Restoring runs only on iOS and macOS players through the Apple extension, and its
        /// callback just logs the result. Any restored purchases arrive through ProcessPurchase.
        /// </summary>
        public void RestorePurchases()
        {
            ///If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // We are on iOS or macOS
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        /// <summary>
        /// Receiving both objects here is what makes IsInitialized true and lets BuyProductID,
        /// GetIAPCost and RestorePurchases work.
        /// </summary>
        public void OnInitialized(IStoreController lController, IExtensionProvider lExtensions)
        {
            Debug.Log("OnInitialized: PASS");

            m_StoreController = lController;
            m_StoreExtensionProvider = lExtensions;
        }

        /// <summary>
        /// Only a log is written, and m_StoreController stays null, so the next InitializeManager
        /// call tries again.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason lError)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + lError);
        }

        /// <summary>
        /// The receipt is always routed through AndroidValidation. Complete is returned at once,
        /// before the server answers, so Unity IAP treats the purchase as finished whatever
        /// verification decides later.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs lArgs)
        {
            AndroidValidation(lArgs);

            return PurchaseProcessingResult.Complete;
        }

        private void IOSValidation(PurchaseEventArgs lArgs)
        {
            var iosReceiptData = new PurchaseReceiptData(lArgs.purchasedProduct.receipt);

            var lBuyIAPRequest = new IOSBuyGoodsRequest()
                .SetReceipt(iosReceiptData.Payload)
                .SetSandbox(true);

            lBuyIAPRequest.Send((BuyVirtualGoodResponse lResponse) =>
            {
                GSReceiptVerificationCallback(lArgs, lResponse);
            }, 20);
        }

        /// <summary>
        /// Parses the Unity receipt and sends its Google Play signature and signed data to
        /// GameSparks as a buy-goods request. The same event args go to
        /// GSReceiptVerificationCallback, so a retry can resend the same receipt.
        /// </summary>
        private void AndroidValidation(PurchaseEventArgs lArgs)
        {
            var lReceiptData = new PurchaseReceiptData(lArgs.purchasedProduct.receipt);

            var lBuyIAPRequest = new GooglePlayBuyGoodsRequest()
                .SetSignature(lReceiptData.InAppDataSignature)
                .SetSignedData(lReceiptData.InAppPurchaseData);

            lBuyIAPRequest.Send((BuyVirtualGoodResponse lResponse) =>
            {
                GSReceiptVerificationCallback(lArgs, lResponse);
            }, 20);
        }

        /// <summary>
        /// A null response or one with errors counts as a failure. A "timeout" error resends the
        /// receipt, and any other error shows the generic purchase-failed alert, whose callback
        /// closes the loading screen.
        /// </summary>
        private void GSReceiptVerificationCallback(PurchaseEventArgs lArgs, BuyVirtualGoodResponse lResponse)
        {
            if (lResponse == null || lResponse.HasErrors == true)
            {
                // lError stays null when there is no response or no error data, and that case
                // falls through to the generic alert rather than the retry.
                string lError = (lResponse != null && lResponse.Errors != null) ? lResponse.Errors.GetString("error") : null;
                Debug.LogError("Purchase error: " + lError);

                if (lError == "timeout")
                {
                    // Each timeout sends a new request and there is no retry limit, so repeated
                    // timeouts keep resending.
                    AndroidValidation(lArgs);
                    return;
                }

                var lFailErrorPopup = ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Push<Game.UI.TextAlertPopup>();
                lFailErrorPopup.InitialSetup(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.PurchaseFailGeneric), PopLoadingScreen);
                return;
            }
            else
            {
                PurchasedItem lPurchasedItem;
                // A pending entry means BuyIAP started this purchase in the current session. Its
                // success callback runs and then the entry is removed.
                if (m_PurchasedItems.TryGetValue(lArgs.purchasedProduct.definition.id, out lPurchasedItem))
                {
                    PopLoadingScreen();

                    lPurchasedItem.SuccessCallback.Invoke();
                    m_PurchasedItems.Remove(lArgs.purchasedProduct.definition.id);
                }
                else
                {
                    // Without a pending entry, the product ID is looked up in m_IAPItems and that
                    // store item performs its own transaction.
                    StoreItem lItem;
                    if (m_IAPItems.TryGetValue(lArgs.purchasedProduct.definition.id, out lItem))
                    {
                        lItem.DoIAPTransaction();
                    }
                    else
                    {
                        Debug.LogError("[StoreDataManager] Unable to find store item with IAP that matches ID " + lArgs.purchasedProduct.definition.id);
                    }
                }
            }

            //If we're still showing the loading popup .... close it
            if (ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.TopPanel as Game.UI.IAPLoadingScreen != null)
            {
                // Reached only on success, because the failure branch returns early. It pops only
                // when a loading screen is the top panel.
                ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
            }
        }

        /// <summary>
        /// Pops only when the top panel is an IAPLoadingScreen, so calling it after the screen has
        /// closed leaves other panels alone.
        /// </summary>
        private void PopLoadingScreen()
        {

            //If we're still showing the loading popup .... close it
            if (ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.TopPanel as Game.UI.IAPLoadingScreen != null)
            {
                ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
            }
        }

        /// <summary>
        /// The pending entry is looked up by definition.storeSpecificId, but BuyIAP keys it by the
        /// ID it was given. The alert and failure callback therefore run only when those two match,
        /// while the log always runs.
        /// </summary>
        public void OnPurchaseFailed(Product lProduct, PurchaseFailureReason lFailureReason)
        {
            PurchasedItem lPurchasedItem;
            if (m_PurchasedItems.TryGetValue(lProduct.definition.storeSpecificId, out lPurchasedItem))
            {
                PopLoadingScreen();

                PrintFailureReason(lFailureReason, lPurchasedItem.FailureCallback);

                m_PurchasedItems.Remove(lProduct.definition.storeSpecificId);
            }

            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                lProduct.definition.id, lFailureReason));
        }

        /// <summary>
        /// Each message fills the TransactionFailed template with a reason-specific localised text,
        /// and Unknown or any unlisted reason uses the Error_NoInternet text. The alert is pushed
        /// before the text is built and receives lFailureCallback.
        /// </summary>
        private void PrintFailureReason(PurchaseFailureReason lReasonEnum, System.Action lFailureCallback)
        {
            var lFailErrorPopup = ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Push<Game.UI.TextAlertPopup>();

            string kReason = string.Empty;
            switch (lReasonEnum)
            {
                case PurchaseFailureReason.PurchasingUnavailable:
                    kReason = string.Format(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.TransactionFailed), ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error_PurchasingUnavailable));
                    break;
                case PurchaseFailureReason.ExistingPurchasePending:
                    kReason = string.Format(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.TransactionFailed), ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error_ExistingPurchasePending));
                    break;
                case PurchaseFailureReason.ProductUnavailable:
                    kReason = string.Format(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.TransactionFailed), ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error_ProductUnavailable));
                    break;
                case PurchaseFailureReason.SignatureInvalid:
                    kReason = string.Format(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.TransactionFailed), ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error_SignatureInvalid));
                    break;
                case PurchaseFailureReason.UserCancelled:
                    kReason = string.Format(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.TransactionFailed), ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error_UserCancelled));
                    break;
                case PurchaseFailureReason.PaymentDeclined:
                    kReason = string.Format(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.TransactionFailed), ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error_PaymentDeclined));
                    break;
                case PurchaseFailureReason.DuplicateTransaction:
                    kReason = string.Format(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.TransactionFailed), ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error_DuplicateTransaction));
                    break;
                case PurchaseFailureReason.Unknown:
                default:
                    kReason = string.Format(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.TransactionFailed), ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error_NoInternet));
                    break;
            }

            lFailErrorPopup.InitialSetup(kReason, lFailureCallback);
        }
    }
}
