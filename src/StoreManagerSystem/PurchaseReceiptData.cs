using System.Collections.Generic;

namespace StoreManagerSystem
{
    /// <summary>
    /// The parts of a store receipt that the purchase checks send on: the whole payload (the
    /// App Store receipt) and, for Google Play, the signed purchase data and its signature, which
    /// the payload holds as "json" and "signature".
    /// </summary>
    public class PurchaseReceiptData
    {
        public string Payload { get; private set; }

        public string InAppPurchaseData { get; private set; }

        public string InAppDataSignature { get; private set; }

        public PurchaseReceiptData(string lReceipt)
        {
            Dictionary<string, object> lReceiptData = BrivaRo.MiniJSON.Json.Deserialize(lReceipt ?? string.Empty) as Dictionary<string, object>;
            object lPayload;
            if (lReceiptData == null || !lReceiptData.TryGetValue("Payload", out lPayload) || lPayload == null)
            {
                return;
            }

            Payload = lPayload.ToString();

            Dictionary<string, object> lPayloadData = BrivaRo.MiniJSON.Json.Deserialize(Payload) as Dictionary<string, object>;
            object lValue;
            if (lPayloadData != null)
            {
                InAppPurchaseData = lPayloadData.TryGetValue("json", out lValue) ? lValue as string : null;
                InAppDataSignature = lPayloadData.TryGetValue("signature", out lValue) ? lValue as string : null;
            }
        }
    }
}
