/*
 * Applies and removes discounts on store items by swapping the Costs array and keeping the
 * undiscounted array in CostsAlt. The fraction-based overload always builds new costs from the
 * undiscounted set and then hands them to the array overload, which records the originals.
 * RemoveDiscount puts CostsAlt back, and GetUndiscountedCosts reads whichever array currently
 * holds the originals.
 */
namespace EvneDor.Store.Core {
    public static class StoreItemExtension {
        /// <summary>
        /// Discounts are fractions, e.g. 0.25 on 200 coins gives RoundToInt(150) = 150; because the
        /// base is always the undiscounted costs, repeated calls don't compound.
        /// </summary>
        public static void SetDiscountedCosts(this StoreItem lItem, float pCoinDiscount, float pGemDiscount) {
            StoreCostPackage[] undiscountedCosts = lItem.GetUndiscountedCosts();
            System.Collections.Generic.List<StoreCostPackage> discountedCosts = new System.Collections.Generic.List<StoreCostPackage>(undiscountedCosts.Length);

            bool hasCoinDiscount = false, hadGemDiscount = false;
            for (int i = 0; i < undiscountedCosts.Length; ++i) {
                StoreCostPackage newCost;
                var coinCost = undiscountedCosts[i] as EvneDor.MiderelTrollRace2.StoreItems.CoinPackage;
                var gemCost = undiscountedCosts[i] as EvneDor.MiderelTrollRace2.StoreItems.GemPackage;
                if (coinCost != null) {
                    // At 0.99 or more the coin package is dropped instead of being priced near
                    // zero.
                    if (pCoinDiscount < 0.99f) {
                        newCost = new EvneDor.MiderelTrollRace2.StoreItems.CoinPackage() {
                            decryptedCoins = UnityEngine.Mathf.RoundToInt(coinCost.decryptedCoins * (1.0f - pCoinDiscount))
                        };
                    } else {
                        newCost = null;
                    }
                    hasCoinDiscount = true;
                } else if (gemCost != null) {
                    if (pGemDiscount < 0.99f) {
                        newCost = new EvneDor.MiderelTrollRace2.StoreItems.GemPackage() {
                            decryptedGems = UnityEngine.Mathf.RoundToInt(gemCost.decryptedGems * (1.0f - pGemDiscount))
                        };
                    } else {
                        newCost = null;
                    }
                    hadGemDiscount = true;
                } else {
                    // Packages other than coins or gems are carried over unchanged.
                    newCost = undiscountedCosts[i];
                }

                if (newCost != null) {
                    discountedCosts.Add(newCost);
                }
            }
            lItem.SetDiscountedCosts(discountedCosts.ToArray());
            // A coin package takes precedence over a gem package, and the flag is set even when
            // its discount is zero or the package was dropped.
            if (hasCoinDiscount) {
                lItem.DiscountValue = pCoinDiscount;
            } else if (hadGemDiscount) {
                lItem.DiscountValue = pGemDiscount;
            } else {
                lItem.DiscountValue = 0f;
            }
        }

        public static void SetDiscountedCosts(this StoreItem lItem, StoreCostPackage[] pDiscount) {
            // Originals are saved only on the first discount, so removing a second discount still
            // restores the true originals.
            if (!lItem.IsDiscounted) {
                lItem.CostsAlt = lItem.Costs;
            }
            lItem.IsDiscounted = true;
            lItem.Costs = pDiscount;
        }

        public static void RemoveDiscount(this StoreItem lItem) {
            if (!lItem.IsDiscounted) {
                UnityEngine.Debug.LogError("Discount already removed from StoreItem: " + ((ClientStoreItem)lItem).Name);
                return;
            }

            lItem.Costs = lItem.CostsAlt;
            lItem.DiscountValue = 0f;
            lItem.IsDiscounted = false;
        }

        public static StoreCostPackage[] GetUndiscountedCosts(this StoreItem lItem) {
            if (lItem.IsDiscounted) {
                return lItem.CostsAlt;
            }

            return lItem.Costs;
        }
    }
}
