// Stand-in for the EvneDor SDK's store data (SDK not shipped): store fronts, items with costs, rewards and discount state, and the store-front and store-version requests.
using EvneDor.Store.Core;

namespace EvneDor.Store.Core
{
    /// <summary>One thing for sale: what it costs, what it gives. Discounts keep the original costs in CostsAlt.</summary>
    public abstract class StoreItem : FuzzNetObject
    {
        public int ItemId;
        public string Name;
        public string MetaTag;
        public bool Consumable;
        public StoreCostPackage[] Costs;
        public StoreCostPackage[] CostsAlt;
        public bool IsDiscounted;
        public float DiscountValue;
        public StoreRewardPackage[] Rewards;

        /// <summary>This item seen as the client's kind of item (null for any other kind).</summary>
        public ClientStoreItem ClientStoreItem
        {
            get { return this as ClientStoreItem; }
        }
    }

    /// <summary>The kind of store item the game client is sent.</summary>
    public class ClientStoreItem : StoreItem
    {
    }

    public class StoreFront : FuzzNetObject
    {
        public int StoreFrontId;
        public string Name;
        public StoreItem[] Items;
    }

    /// <summary>Base of the things an item can cost.</summary>
    public abstract class StoreCostPackage : FuzzNetObject
    {
    }

    /// <summary>Base of the things an item can give.</summary>
    public abstract class StoreRewardPackage : FuzzNetObject
    {
    }

    /// <summary>A cost paid with real money through the platform's store.</summary>
    public class InAppPurchaseCost : StoreCostPackage
    {
    }

    /// <summary>A reward that tags its item (for example "popular", "Hidden", "Low").</summary>
    public class ObjectTagRewardPackage : StoreRewardPackage
    {
        public string decryptedTag;
    }

    public class GetStoreFronts : FuzzNetRequest
    {
    }

    public class GetStoreFrontsResponse : FuzzNetResponse
    {
        public StoreFront[] StoreFronts;
    }
}

namespace EvneDor.Store.Cache
{
    /// <summary>Asks which revision of the store data the server holds.</summary>
    public class GetStoreDataVersion : FuzzNetRequest
    {
    }

    public class GetStoreDataVersionResponse : FuzzNetResponse
    {
        /// <summary>Raised when old clients can no longer read the store data.</summary>
        public int CriticalVersion;
        public int RevisionNumber;
    }
}

namespace EvneDor.MiderelTrollRace2.StoreItems
{
    public class CoinPackage : StoreCostPackage
    {
        public int decryptedCoins;
    }

    public class GemPackage : StoreCostPackage
    {
        public int decryptedGems;
    }

    public class CoinRewardPackage : StoreRewardPackage
    {
        public int decryptedCoins;
    }

    public class GemRewardPackage : StoreRewardPackage
    {
        public int decryptedGems;
    }

    public class GenericRewardPackage : StoreRewardPackage
    {
        public int decryptedCount;
    }

    public class BoostStartRewardPackage : StoreRewardPackage
    {
        public int decryptedCount;
    }

    public class SkateboardRewardPackage : StoreRewardPackage
    {
    }
}
