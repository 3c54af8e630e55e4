/*
 * Installs the in-app purchase backend at startup. Awake calls GetProvider, which by default adds
 * a UnityIAPProvider component to the same GameObject, and publishes the result through the static
 * Provider property. IAPProvider is the abstract component that backends derive from, and it
 * reports finished purchases as a PurchaseResult through OnPurchaseComplete.
 */
namespace BrivaRo.Store {
    public class IAPManager : UnityEngine.MonoBehaviour {

        /// <summary>
        /// The property is static, so it holds the provider from the latest Awake and stays null
        /// until one has run.
        /// </summary>
        public static IAPProvider Provider { get; protected set; }

        public IAPManager() { }

        public void Awake() {
            Provider = GetProvider();

            UnityEngine.Debug.Log("IAPProvider has been set to type: " + Provider.GetType().Name);
        }

        /// <summary>
        /// Overrides must return a non-null provider, because Awake reads its type right away.
        /// </summary>
        protected virtual IAPProvider GetProvider() {
            IAPProvider retProvider = null;

            retProvider = gameObject.AddComponent<UnityIAPProvider>();
            return retProvider;
        }

        /// <summary>
        /// The receipt must be a JSON object with a string Payload; e.g. {"Payload":"abc"} returns
        /// "YWJj", the base64 of its UTF-8 bytes, while a null or empty receipt returns an empty
        /// string.
        /// </summary>
        public static string GetBas64ReceiptPayload(string lReceipt) {
            if (string.IsNullOrEmpty(lReceipt)) {
                return string.Empty;
            }

            System.Collections.Generic.Dictionary<string, object> dict = BrivaRo.MiniJSON.Json.Deserialize(lReceipt) as System.Collections.Generic.Dictionary<string, object>;
            string json = dict["Payload"] as string;
            return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json));
        }

        #region Classes

        public abstract class IAPProvider : UnityEngine.MonoBehaviour {

            #region Public Methods

            public abstract void Prepare(EvneDor.Store.Core.StoreFront[] lStoreFronts);
            public abstract bool IsInitialized();
            public abstract void Purchase(EvneDor.Store.Core.StoreItem lItem);
            public abstract void RestorePurchases(System.Action<bool> completeCallback);

            public abstract string GetCostOfItem(string lItemId);
            #endregion

            #region Public Events

            public event PurchaseCompleteHandler OnPurchaseComplete;

            /// <summary>
            /// Subclasses call this to report a result; with no subscribers it does nothing.
            /// </summary>
            protected virtual void _OnPurchaseComplete(PurchaseResult lResult) {
                if (OnPurchaseComplete != null) OnPurchaseComplete(lResult);
            }

            #endregion

            #region Nested Types

            public delegate void PurchaseCompleteHandler(PurchaseResult lResult);

            public class PurchaseResult {
                public bool Success;
                public string Error;
                public EvneDor.Store.Core.StoreItem Item;
                public string PlatformSpecificId;
                public string CountryCode;
                public decimal LocalPrice;
                public string Receipt;
            }

            #endregion

        }

        #endregion

    }
}
