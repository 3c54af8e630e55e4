/*
 * Fetches bulletins through GameController's network sender and passes each one to a matching
 * handler: push sales go to PushSaleMgr, sales go to FlashSaleMgr, and gifts go to giftList. Both
 * request methods share HandleBulletinRequest, which records the reply time and passes the reply's
 * array to HandleBulletins. HandleBulletins can also be called directly. OnBulletinsLoaded fires
 * once the array has been processed. When the app resumes after a pause, a new request is sent if
 * more than three minutes have passed since the last reply.
 */
using EvneDor;
using EvneDor.Bulletin.Core;
using EvneDor.MiderelTrollRace2.GameBulletins;
using EvneDor.MiderelTrollRace2.Gifting;
using MessageScreens;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BulletinManager : SingletonMonoBehaviour<BulletinManager>
{
    public delegate void BulletinsLoaded();
    
    public event BulletinsLoaded OnBulletinsLoaded;

    /// <summary>
    /// Seconds since startup at the last reply. It starts at 0, so resuming more than three minutes
    /// after launch with no reply yet also sends a request.
    /// </summary>
    private float lastBulletinReceivedTime;
    private bool debugBulletinsDone;

    public bool bulletinsEnabled
    {
        get
        {
            return true;
        }
    }

    public List<GiftBulletin> giftList = new List<GiftBulletin>();

    private void Start()
    {
        GameController.Instance.PauseCallback += ApplicationPause;
    }

    /// <summary>
    /// Subscribed in Start to GameController's pause callback. Only a false pause status does
    /// anything.
    /// </summary>
    private void ApplicationPause(bool pPauseStatus)
    {
        if (!pPauseStatus)
        {
            //Last bulletin more than 3 mins ago, request again.

            double currentTime = Time.realtimeSinceStartup - lastBulletinReceivedTime;
            // Example: a reply at 100 s and a resume at 400 s give 300 s, which exceeds 180, so
            // bulletins are requested again.
            if (currentTime > 3 * 60)
            {
                Debug.Log("[Bulletins] OnAppUnpause: It been " + (currentTime/60) + " minutes since last bulletin received, requesting again");
                RequestBulletins();
            }
        }
    }

    public void RequestBulletins(long pDebugTimeOffset = 0)
    {
        GetActiveBulletins request = new GetActiveBulletins();
        request.DebugTimeOffset = pDebugTimeOffset;
        // Local time minus UTC, in milliseconds. For a zone two hours ahead this is 7200000, and
        // the TimeSpan below logs it as 2 hours.
        request.LocalTimeOffset = (long)(System.DateTime.Now - System.DateTime.UtcNow).TotalMilliseconds;

        System.TimeSpan ts = new System.TimeSpan(0, 0, 0, 0, (int)request.LocalTimeOffset);

        Debug.Log("[Bulletin] Localtime UTC offset (hours): " + ts.TotalHours);

        request.fuzznetRequestCompleteCallback += HandleBulletinRequest;
        GameController.Instance.fuzzNetter.Send(request);
    }

    public void RequestBulletinsDebugDocument(string pDebugServerDocumentName)
    {
        GetDebugBulletins request = new GetDebugBulletins();
        request.DebugDocumentName = pDebugServerDocumentName;

        request.fuzznetRequestCompleteCallback += HandleBulletinRequest;
        GameController.Instance.fuzzNetter.Send(request);
    }

    private void HandleBulletinRequest(FuzzNetRequest pRequest)
    {
        // record the last time we received a bulletin so we can update 
        // bulletins when the app unpauses.
        lastBulletinReceivedTime = UnityEngine.Time.realtimeSinceStartup;

        // The time above is updated before this check, so a failed request also restarts the
        // three-minute wait on resume.
        GetActiveBulletinsResponse response = pRequest.fuzznetResponse as GetActiveBulletinsResponse;

        if (response == null)
        {
            Debug.LogError("Could not get bulletins from server. " + pRequest.fuzznetError.message);

            return;
        }

        HandleBulletins(response.Bulletins);
    }

    public void HandleBulletins(Bulletin[] pBulletins)
    {
        List<OutfitSaleBulletin> outfitSales = new List<OutfitSaleBulletin>();
        for (int i = 0; i < pBulletins.Length; i++)
        {
            if (pBulletins[i] == null)
                continue;
            // The first two branches compare exact types, so a subclass of PushSalesBulletin or
            // SalesBulletin falls through to the later is checks or to the warning.
            var type = pBulletins[i].GetType();
            if (type == typeof(PushSalesBulletin))
            {
                //handle push sale (only push one at a time)
                SingletonMonoBehaviour<PushSaleMgr>.Instance.OnBulletin((PushSalesBulletin)pBulletins[i]);
            }
            else if (type == typeof(SalesBulletin))
            {
                if (!bulletinsEnabled)
                {
                    MoonBug.LogWarning("[Bulletins] Skipped bulletin as bulletinsEnabled = false");
                    continue;
                }

                SingletonMonoBehaviour<FlashSaleMgr>.Instance.OnBulletin((SalesBulletin)pBulletins[i]);
            }
            else if (pBulletins[i] is OutfitSaleBulletin)
            {
                if (!bulletinsEnabled)
                {
                    MoonBug.LogWarning("[Bulletins] Skipped bulletin as bulletinsEnabled = false");
                    continue;
                }

                outfitSales.Add(pBulletins[i] as OutfitSaleBulletin);
            }
            else if (pBulletins[i] is GiftBulletin)
            {
                // Gifts are deduplicated by Identifier, so receiving the same gift bulletin again
                // leaves giftList unchanged.
                if (giftList.Any(g => g.Identifier == pBulletins[i].Identifier) == false)
                {
                    giftList.Add(pBulletins[i] as GiftBulletin);
                }
                
            }
            else
            {
                Debug.LogWarning("Unsupported bulletin " + type.ToString());
            }
        }

        // Raised even when the array is empty or every entry was skipped.
        if (OnBulletinsLoaded != null)
            OnBulletinsLoaded();
    }

    /// <summary>
    /// Builds a SalesBulletin from JSON and sets TimeWindow to the expiry minus the current epoch
    /// time, so expiry 1000 with now at 400 gives 600. It then shows the sale directly, without
    /// FlashSaleMgr's duplicate and expiry checks.
    /// </summary>
    void ShowFlashSale(long pExpiry, string pActiveFlashSaleJSON)
    {
        long timestamp = FuzzNetTime.DateTimeToEpoch(FuzzNetTime.UtcNow, false);
        System.Collections.Generic.Dictionary<string, object> deserialiseMe = (System.Collections.Generic.Dictionary<string, object>) Facebook.MiniJSON.Json.Deserialize(pActiveFlashSaleJSON);

        SalesBulletin flashSale = new SalesBulletin();
        flashSale.Deserialise(deserialiseMe);
        flashSale.TimeWindow = (int)(pExpiry - timestamp);

        MessageManager.Instance.CreateMessage("FlashSale", flashSale);
    }

}
