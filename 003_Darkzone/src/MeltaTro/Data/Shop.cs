/*
 * Caches shop data read from molds. Init turns every purchase mold into a Purchase keyed by
 * subtype and builds the store SKU list. It then keeps only item molds with a level-0 cost,
 * indexing them by shop category and by each currency that can buy them. The lists handed out are
 * the live cached ones. A category or currency with no items gives null, not an empty list. Clear
 * empties the four collections but leaves productSKUs as built. Init should follow a Clear, since
 * purchaseMap.Add throws on a subtype already present.
 */
#define REQUIRES_PRODUCT_SKUS

using System;
using System.Collections.Generic;
using System.Diagnostics;

using MeltaTro.Data;

using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class Shop : IDataCache
    {
        private List<Item> items;

        private Dictionary<ShopCategoryType, List<Item>> categoryMap;
        private Dictionary<CurrencyType, List<Item>> currencyMap;
        private Dictionary<string, Purchase> purchaseMap;

        public const string ProductPrefix = "dz_";
        private string[] productSKUs;

        public Shop()
        {
            this.items = new List<Item>();
            this.categoryMap = new Dictionary<ShopCategoryType, List<Item>>();
            this.currencyMap = new Dictionary<CurrencyType, List<Item>>();
            this.purchaseMap = new Dictionary<string, Purchase>();
        }

        public string[] ProductSKUs {
            get { return productSKUs; }
        }

        public void Init()
        {
            MoldManager moldManager = MoldManager.Get();
            List<PurchaseMold> purchaseMolds = moldManager.GetMolds<PurchaseMold>();
            for (int i = 0; i < purchaseMolds.Count; i++) {
                PurchaseMold purchaseMold = purchaseMolds[i];
                // Throws if two purchase molds share a subtype, or if Init runs again without a
                // Clear.
                this.purchaseMap.Add(purchaseMold.subtype, (Purchase)purchaseMold);
            }

            BuildProductSKUs(purchaseMolds);

            List<ItemMold> itemMolds = moldManager.GetMolds<ItemMold>();
            for (int i = 0; i < itemMolds.Count; i++) {
                ItemMold itemMold = itemMolds[i];
                // Items without a level-0 cost are treated as not for sale and are skipped.
                CostMold[] costs = itemMold.GetCosts(0); // Level 0 cost
                if (costs == null || costs.Length == 0) {
                    continue;
                }

                // The explicit conversion can yield null, and such items are skipped.
                Item item = (Item)itemMold;
                if (item == null) {
                    continue;
                }

                this.items.Add(item);

                if (item.Category != null) {
                    ShopCategoryType categoryType = EnumUtils.GetShopCategoryType(item.Category.Subtype);
                    List<Item> categoryItems = null;
                    categoryMap.TryGetValue(categoryType, out categoryItems);
                    // The list for a category is created on first use. Later items with the same
                    // category append to it.
                    if (categoryItems == null) {
                        categoryItems = new List<Item>();
                        categoryMap[categoryType] = categoryItems;
                    }
                    categoryItems.Add(item);
                }

                // Add the item to all currencies that can purchase it
                for (int j = 0; j < item.ItemCosts.Count; j++) {
                    ItemCosts itemCosts = item.ItemCosts[j];
                    for (int k = 0; k < itemCosts.costs.Count; k++) {
                        Cost cost = itemCosts.costs[k];
                        if (!cost.IsCurrency()) {
                            continue;
                        }

                        CurrencyType currencyType = EnumUtils.GetCurrencyType(cost.TargetSubtype);
                        List<Item> currencyItems = null;
                        // An item priced in the same currency in more than one cost set is added
                        // to that currency's list once per occurrence.
                        currencyMap.TryGetValue(currencyType, out currencyItems);
                        if (currencyItems == null) {
                            currencyItems = new List<Item>();
                            currencyMap[currencyType] = currencyItems;
                        }
                        currencyItems.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// The call is compiled only when REQUIRES_PRODUCT_SKUS is defined, which the define at the
        /// top does for this file. Without it, productSKUs stays null.
        /// </summary>
        [Conditional("REQUIRES_PRODUCT_SKUS")]
        private void BuildProductSKUs(List<PurchaseMold> purchaseMolds)
        {
            int purchaseMoldsCount = purchaseMolds.Count;
            // The size assumes each Steam DLC subtype appears exactly once among the purchase
            // molds. For example, 10 molds give 7 SKUs. If any of them were missing, the loop
            // would write past the end of the array.
            this.productSKUs = new string[purchaseMoldsCount - SteamDlcIds.Length];

            for (int i = 0, count = 0; i < purchaseMoldsCount; ++i) {
                PurchaseMold purchaseMold = purchaseMolds[i];
                // Steam DLC purchases are left out, and each remaining subtype s becomes "dz_" +
                // s.
                if(Array.IndexOf( SteamDlcIds, purchaseMold.subtype ) == -1) {
                    productSKUs[count] = ProductPrefix + purchaseMold.subtype;
                    ++count;
                }
            }
        }

        public void Clear()
        {
            this.items.Clear();
            this.categoryMap.Clear();
            this.currencyMap.Clear();
            this.purchaseMap.Clear();
        }

        public List<Item> GetItems()
        {
            return items;
        }

        public List<Item> GetItems(string categoryType)
        {
            return GetItems(EnumUtils.GetShopCategoryType(categoryType));
        }

        public List<Item> GetItems(ShopCategoryType categoryType)
        {
            List<Item> items = null;
            categoryMap.TryGetValue(categoryType, out items);
            return items;
        }

        public List<Item> GetItems(CurrencyType currencyType)
        {
            List<Item> items = null;
            currencyMap.TryGetValue(currencyType, out items);
            return items;
        }

        public Dictionary<string, Purchase> GetPurchases()
        {
            return purchaseMap;
        }

        /// <summary>
        /// Logs an error and returns null when the subtype is unknown.
        /// </summary>
        public Purchase GetPurchase(string subtype)
        {
            Purchase purchase = null;
            purchaseMap.TryGetValue(subtype, out purchase);
            if (purchase == null) {
                LogUtils.LogError("Missing purchase: " + subtype);
            }
            return purchase;
        }

        /// <summary>
        /// The purchase subtypes excluded from productSKUs. Their count sets how much smaller that
        /// array is than the list of purchase molds.
        /// </summary>
        private static string[] SteamDlcIds = new string[]{
            "recruit_pack",
            "reinforcement_pack",
            "commander_pack"
            };
    }
}
