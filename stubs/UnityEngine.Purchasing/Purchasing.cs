// Stand-in for Unity IAP (UnityEngine.Purchasing; no store reachable): initialises with the configured products, and every purchase fails as unpaid on a later frame unless a test approved it with UnityPurchasing.TestApprovePurchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
            storeSpecificId = id;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
    }

    /// <summary>A product's price as the store shows it; without a store it has none (0, empty text).</summary>
    public class ProductMetadata
    {
        public decimal localizedPrice { get { return 0m; } }
        public string localizedPriceString { get { return string.Empty; } }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Always true in this stub, unlike Unity IAP, where it is false for a product the store
        /// did not make available.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        /// <summary>The receipt of the last approved purchase: JSON with Store, TransactionID and Payload; null before.</summary>
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        readonly List<Product> m_Products;

        internal ProductCollection(List<Product> products)
        {
            m_Products = products;
        }

        /// <summary>The product with this id (or store-specific id), or null.</summary>
        public Product WithID(string id)
        {
            return m_Products.Find(p => p.definition.id == id || p.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules are ignored in this stub, while Unity IAP sets up its stores from them.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped in this stub, while Unity IAP keeps it on the product
            // definition.
            m_Products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static readonly Dictionary<string, int> s_Approved = new Dictionary<string, int>();
        static int s_Transactions;

        /// <summary>On a later frame, the listener's OnInitialized gets a controller holding the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> lProducts = builder.m_Products.ConvertAll(d => new Product(d));
            StandInStore lStore = new StandInStore(listener, new ProductCollection(lProducts));
            // OnInitializeFailed is never called in this stub, even when there are no products,
            // unlike Unity IAP, which then reports NoProductsAvailable.
            PurchasingRunner.Later(delegate { listener.OnInitialized(lStore, lStore); });
        }

        /// <summary>Stand-in only, for tests: the next purchase of productId is paid for and reaches ProcessPurchase (each call approves one purchase).</summary>
        public static void TestApprovePurchase(string productId)
        {
            int lCount;
            s_Approved.TryGetValue(productId, out lCount);
            s_Approved[productId] = lCount + 1;
        }

        // For EngineLoop.Reset: no purchase approved, transaction ids count from 1 again.
        internal static void ResetAll()
        {
            s_Approved.Clear();
            s_Transactions = 0;
        }

        internal static bool TakeApproval(string productId)
        {
            int lCount;
            if (!s_Approved.TryGetValue(productId, out lCount) || lCount == 0)
            {
                return false;
            }
            s_Approved[productId] = lCount - 1;
            return true;
        }

        internal static string NextTransactionId()
        {
            s_Transactions++;
            return "StandIn." + s_Transactions;
        }
    }

    // The store behind one Initialize call: purchases fail as unpaid unless approved; Apple restore finds nothing to restore.
    sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener m_Listener;

        public StandInStore(IStoreListener listener, ProductCollection products)
        {
            m_Listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            PurchasingRunner.Later(delegate
            {
                if (!UnityPurchasing.TakeApproval(product.definition.id))
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                string lTransaction = UnityPurchasing.NextTransactionId();
                string lPayload = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "json", Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, object> { { "orderId", lTransaction }, { "productId", product.definition.storeSpecificId } }) },
                    { "signature", string.Empty }
                });
                product.receipt = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "Store", "StandIn" }, { "TransactionID", lTransaction }, { "Payload", lPayload }
                });
                // The result of ProcessPurchase is ignored in this stub, while Unity IAP keeps a
                // purchase answered with Pending open until ConfirmPendingPurchase is called and
                // offers it again on the next start.
                m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        /// <summary>Nothing is held back by the stand-in, so there is nothing to confirm.</summary>
        public void ConfirmPendingPurchase(Product product)
        {
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            PurchasingRunner.Later(delegate { callback(true); });
        }
    }

    // Runs actions on a later frame, from a hidden object's Update.
    sealed class PurchasingRunner : MonoBehaviour
    {
        static PurchasingRunner s_Runner;
        readonly List<KeyValuePair<int, Action>> m_Pending = new List<KeyValuePair<int, Action>>();

        internal static void Later(Action action)
        {
            if (s_Runner == null)
            {
                GameObject lObject = new GameObject("Unity IAP (stand-in)");
                lObject.hideFlags = HideFlags.HideAndDontSave;
                Object.DontDestroyOnLoad(lObject);
                s_Runner = lObject.AddComponent<PurchasingRunner>();
            }
            s_Runner.m_Pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        void Update()
        {
            List<KeyValuePair<int, Action>> lDue = m_Pending.FindAll(p => p.Key < Time.frameCount);
            m_Pending.RemoveAll(p => p.Key < Time.frameCount);
            foreach (KeyValuePair<int, Action> lEntry in lDue)
            {
                lEntry.Value();
            }
        }
    }
}
