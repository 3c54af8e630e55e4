/*
 * Extension helpers that derive asset paths, sprite names, localisation ids and tag lists from a
 * store item's Name and MetaTag, and decide from reward tags whether an item fits the detected
 * performance level. Most helpers cast to ClientStoreItem, so passing any other StoreItem type
 * throws InvalidCastException.
 */
using EvneDor.Store.Core;
using System;

public static class StoreItemExtensions
{
    /// <summary>
    /// Returns on the first ObjectTagRewardPackage whose tag is "Low", "Medium" or "High"; items
    /// with no rewards, or with no such tag, pass.
    /// </summary>
    public static bool CheckPerformance(this EvneDor.Store.Core.StoreItem pStoreItem)
    {
        if (pStoreItem.Rewards == null || pStoreItem.Rewards.Length == 0)
        {
            return true;
        }
        for (int i = 0; i < pStoreItem.Rewards.Length; i++)
        {
            if (pStoreItem.Rewards[i] is ObjectTagRewardPackage)
            {
                switch (((ObjectTagRewardPackage)pStoreItem.Rewards[i]).decryptedTag)
                {
                    case "Low":
                        // "Low" passes only when the detected level is MEDIUM or above.
                        if (SingletonMonoBehaviour<PerformanceDetector>.Instance.performanceLevel >= PerformanceDetector.PerformanceLevel.MEDIUM) { return true; }
                        return false;
                    case "Medium":
                        // "Medium" passes only on LOW, or on HIGH and above.
                        if (SingletonMonoBehaviour<PerformanceDetector>.Instance.performanceLevel == PerformanceDetector.PerformanceLevel.LOW || SingletonMonoBehaviour<PerformanceDetector>.Instance.performanceLevel >= PerformanceDetector.PerformanceLevel.HIGH) { return true; }
                        return false;
                    case "High":
                        // "High" passes only on exactly HIGH.
                        if (SingletonMonoBehaviour<PerformanceDetector>.Instance.performanceLevel == PerformanceDetector.PerformanceLevel.HIGH) { return true; }
                        return false;
                }
            }
        }
        return true;
    }

    public static string GetGenericItemSpriteName(this EvneDor.Store.Core.StoreItem pStoreItem)
    {
        return "Icon_" + ((ClientStoreItem)pStoreItem).Name;
    }

    [Obsolete ("Use GetThumbnailPath instead")]
    public static string GetClothingItemTexturePath(this EvneDor.Store.Core.StoreItem pStoreItem, int pCharacterIndex)
    {
        // Skateboard names map straight under Thumbnails/, all other names under
        // Characters//Thumbnails/.
        if (((ClientStoreItem)pStoreItem).Name.StartsWith("Skateboard"))
        {
            return "Thumbnails/" + ((ClientStoreItem)pStoreItem).Name;
        }

        return string.Format("Characters//Thumbnails/{0}", ((ClientStoreItem)pStoreItem).Name);
    }

    public static string GetThumbnailPath(this EvneDor.Store.Core.StoreItem pStoreItem)
    {
        return string.Format("Thumbnails/{0}", ((ClientStoreItem)pStoreItem).Name);
    }

    public static string GetLocaleId(this EvneDor.Store.Core.StoreItem pStoreItem)
    {
        return GetLocalisedId(((ClientStoreItem)pStoreItem).Name);
    }

    /// <summary>
    /// Drops the last underscore and everything after it, so "Hat_03" gives "Hat"; Skateboard names
    /// are kept whole. Any other name must contain an underscore, since LastIndexOf then returns -1
    /// and Substring(0, -1) throws.
    /// </summary>
    public static string GetLocalisedId(string lStoreItemName)
    {
        if (lStoreItemName.StartsWith("Skateboard"))
        {
            return lStoreItemName;
        }

        return lStoreItemName.Substring(0, lStoreItemName.LastIndexOf("_"));
    }

    public static string[] GetMetaTags(this EvneDor.Store.Core.StoreItem pStoreItem)
    {
        // Splits on commas and trims each part, so "a, b" yields "a" and "b"; an empty MetaTag
        // yields one empty string.
        string[] lSplit = pStoreItem.MetaTag.Split(',');
        for (int i = 0; i < lSplit.Length; i++)
        {
            lSplit[i] = lSplit[i].Trim();
        }
        return lSplit;
    }

    public static string GetSpriteName(this EvneDor.Store.Core.StoreItem lStoreItem)
    {
        string lResult = string.Empty;
        if (((ClientStoreItem)lStoreItem).Name.Equals("IAP_FreeChinaCoins"))
        {
            lResult = "Icon_coinspack1";
        }
        else
        {
            // Only the first cost is checked for being an in-app purchase.
            bool lInAppPurchaseCost = lStoreItem.Costs != null && lStoreItem.Costs.Length > 0 && lStoreItem.Costs[0] is InAppPurchaseCost;
            // Non-IAP names are cut at the first underscore, so "Hat_03" gives "Icon_Hat", while
            // an IAP item named "Coins_10" keeps its full name as "Icon_Coins_10".
            if (!lInAppPurchaseCost && ((ClientStoreItem)lStoreItem).Name.Contains("_"))
            {
                lResult = string.Format("Icon_{0}", ((ClientStoreItem)lStoreItem).Name.Split('_')[0]);
            }
            else
            {
                lResult = string.Format("Icon_{0}", ((ClientStoreItem)lStoreItem).Name);
            }
        }
        return lResult;
    }
}
