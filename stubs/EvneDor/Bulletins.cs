// Stand-in for the EvneDor SDK's bulletins (SDK not shipped): server messages with an identifier and a time window, the game's sale and gift bulletins, and the requests that fetch them.
using EvneDor.Store.Core;

namespace EvneDor.Bulletin.Core
{
    /// <summary>A server message; timestamps are Unix epoch milliseconds.</summary>
    public abstract class Bulletin : FuzzNetObject
    {
        public string Identifier;
        public long StartTimestamp;
        public long EndTimestamp;
        /// <summary>How long the bulletin lasts once shown, in milliseconds (0 or less: use EndTimestamp).</summary>
        public int TimeWindow;
    }

    /// <summary>Asks for the bulletins active now; offsets are in milliseconds.</summary>
    public class GetActiveBulletins : FuzzNetRequest
    {
        public long DebugTimeOffset;
        public long LocalTimeOffset;
    }

    /// <summary>Asks for the bulletins held in a named debug document; answered like GetActiveBulletins.</summary>
    public class GetDebugBulletins : FuzzNetRequest
    {
        public string DebugDocumentName;
    }

    public class GetActiveBulletinsResponse : FuzzNetResponse
    {
        public Bulletin[] Bulletins;
    }
}

namespace EvneDor.MiderelTrollRace2.GameBulletins
{
    /// <summary>A limited-time sale of RewardItem; OldCosts are the prices it replaces.</summary>
    public class SalesBulletin : EvneDor.Bulletin.Core.Bulletin
    {
        public ClientStoreItem RewardItem;
        public StoreCostPackage[] OldCosts;
    }

    /// <summary>A sale announced by a push message.</summary>
    public class PushSalesBulletin : SalesBulletin
    {
    }

    public class OutfitSaleBulletin : EvneDor.Bulletin.Core.Bulletin
    {
    }
}

namespace EvneDor.MiderelTrollRace2.Gifting
{
    public class GiftBulletin : EvneDor.Bulletin.Core.Bulletin
    {
    }
}
