/*
 * Runs the premium shop window. OnEnable subscribes to the purchasing manager's success and
 * failure events and builds the list; OnDisable unsubscribes. Building clears the old rows and
 * adds active, unpurchased sales sorted by ExtraValue from highest to lowest. It then adds every
 * purchase that needs no unlock. Each row gets a prefab chosen by purchase style and is registered
 * by subtype in purchaseLookup. After that, prices are requested for the registered rows. Buying
 * disables a row's button until the success or failure callback re-enables it, and a success
 * rebuilds the whole list.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Analytics;
using MeltaTro.Data;
using Scripts.Purchasing;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class ShopPanel : WindowPanel
{
    public GameObject normalPrefab;
    public GameObject miniPrefab;
    public GameObject megaPrefab;
    public GameObject tricklePrefab;
    public GameObject mechPrefab;
    public GameObject promoPrefab;
    public GameObject prototypePrefab;
    public GameObject heavyMechPrefab;
    public GameObject advancedPrototypePrefab;
    public GameObject alienUnitPrefab;
    public GameObject nonConverterPrefab;
    public GameObject discountedPrefab;
    public GameObject halloweenPrefab;
    public GameObject christmasPrefab;
    public GameObject boxingDayPrefab;
    public GameObject armorySuppliesPrefab;
    public GameObject roverPrefab;
    public GameObject cannonPrefab;
    public GameObject covertAgentPrefab;
    public GameObject unitDiscountedPrefab;
    public GameObject behemothPrefab;
    public GameObject hornetPrefab;
    public GameObject scorpionPrefab;
    public GameObject fireflyPrefab;
    public GameObject falconPrefab;
    public GameObject purchaseItemRowPrefab;
    public GameObject normalContainer;
    public BundleContentsPanel bundleContentsPanel;
    public TricklePackInfoPanel tricklePackInfoPanel;
    public GameObject manageDlcPanel;
    public SteamDlcPanel steamDlcPanel;

    [Translate("Product Not Found")]
    public static readonly string productNotFound = "product_not_found";

    /// <summary>
    /// Maps a purchase subtype to its row component. It is rebuilt on every InitOnEnable and used
    /// to toggle buy buttons and to deliver prices.
    /// </summary>
    private Dictionary<string, ShopPurchaseBaseComponent> purchaseLookup = new Dictionary<string, ShopPurchaseBaseComponent>();

    private void Awake()
    {
        manageDlcPanel.SetActive(false);
    }

    /// <summary>
    /// Opens the shop as a new activity when it is not active, and closes it when it is.
    /// </summary>
    public void OnShopButtonClick()
    {
        if (!isActiveAndEnabled)
        {
            ActivityManager.NewActivity(this, true);
        }
        else if (isActiveAndEnabled)
        {
            ActivityManager.Close(true);
        }
    }

    public void ViewMoreRewards(Purchase purchase, Sale sale, SteamDlcPanel.dlcPurchaseState state, int steamDLCid)
    {
        bundleContentsPanel.PopulatePanel(purchase, sale, state, steamDLCid);
        ActivityManager.Show(bundleContentsPanel, PanelType.WORLD, false);
    }

    #region Buy

    /// <summary>
    /// Re-enables the bought row's button if that subtype has a row. It then rebuilds the whole
    /// list from current player and shop data, which replaces every row, including that one.
    /// </summary>
    public void OnBuySuccess(MeltaTro.Data.Purchase purchase)
    {
        if (purchaseLookup.ContainsKey(purchase.Subtype))
        {
            purchaseLookup[purchase.Subtype].SetButtonState(true);
        }

        InitOnEnable();
    }

    /// <summary>
    /// Re-enables the row's button so the player can try again; nothing happens for a subtype with
    /// no row.
    /// </summary>
    public void OnBuyFailed(string subtype, PurchaseFailureReason purchaseFailedReason)
    {
        if (purchaseLookup.ContainsKey(subtype))
        {
            purchaseLookup[subtype].SetButtonState(true);
        }
    }

    public void Buy(MeltaTro.Data.Purchase purchase)
    {
        // The button is disabled only when the purchasing manager accepts the request. It stays
        // disabled until OnBuySuccess or OnBuyFailed runs for that subtype.
        if (PurchasingManager.instance.Buy(purchase.Subtype))
        {
            purchaseLookup[purchase.Subtype].SetButtonState(false);
        }
    }

    #endregion

    public void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps exactly one handler pair per
        // enable. Without the removal, each re-open would add another handler.
        PurchasingManager.instance.OnBuySuccess += OnBuySuccess;
        PurchasingManager.instance.OnBuyFailed += OnBuyFailed;

        InitOnEnable();
    }

    private void InitOnEnable()
    {
        // The lookup and old rows are cleared first, so repeated builds (on enable and after each
        // successful buy) do not duplicate rows. Destroy completes at the end of the frame.
        purchaseLookup.Clear();

        foreach (Transform t in normalContainer.transform)
        {
            Destroy(t.gameObject);
        }

        Player player = Player.GetCurrentPlayer();
        Shop shop = GameManager.Instance.InstanceManager.Shop;
        long currentServerTimestampSeconds = TimerManager.GetServerTimeSeconds();

        List<SaleSortContainer> sortedSales = new List<SaleSortContainer>();
        foreach (Sale sale in player.sales)
        {
            // Times are compared in server seconds. A sale whose ExpireTime equals the current
            // time already counts as expired, as does any purchased sale.
            if (sale.ExpireTime <= currentServerTimestampSeconds || sale.Purchased)
            {
                continue;
            }

            Purchase purchase = shop.GetPurchase(sale.TargetPurchase);
            // A sale whose target purchase is missing from the shop is logged and left out rather
            // than shown.
            if (purchase == null)
            {
                LogUtils.LogError("Cannot find purchase [sale.TargetPurchase=" + sale.TargetPurchase + "]");
                continue;
            }

            sortedSales.Add(new SaleSortContainer(sale, purchase));
        }

        // Sales are added before regular purchases, so they always appear above them in the list.
        sortedSales.Sort(ValueSortPredicate);

        foreach(SaleSortContainer saleSortContainer in sortedSales)
        {
            AddPurchaseToList(saleSortContainer.purchase, saleSortContainer.sale);
        }

        Dictionary<string, Purchase> purchases = shop.GetPurchases();
        // Regular purchases are added with no sale. If a sale already added the same subtype,
        // AddPurchaseToList warns and the lookup keeps the sale's row.
        foreach (KeyValuePair<string, Purchase> kvp in purchases)
        {
            Purchase purchase = kvp.Value;
            if (!purchase.RequireUnlock)
            {
                AddPurchaseToList(purchase, null);
            }
        }

        AnalyticsEventsManager.Get().SendPremiumShopOpened();

        // Prices are requested only after the lookup is complete, so only registered rows receive
        // prices.
        ReadyPrices();
    }

    private int ValueSortPredicate(SaleSortContainer a, SaleSortContainer b)
    {
        // Comparing b to a sorts in descending order. For example, ExtraValues 150 and 300 end up
        // ordered 300, 150.
        return b.purchase.ExtraValue.CompareTo(a.purchase.ExtraValue);
    }

    public void OnDisable()
    {
        PurchasingManager.instance.OnBuySuccess -= OnBuySuccess;
        PurchasingManager.instance.OnBuyFailed -= OnBuyFailed;
    }

    private void AddPurchaseToList(Purchase purchase, Sale sale)
    {
        // Choose right prefab
        GameObject prefab = normalPrefab;
        // Styles 1 to 27 each choose a prefab. Styles 2 and 6 share the mega prefab, 5 and 9 the
        // promo prefab, and 12 and 13 the alien unit prefab. Any other style, including 0, keeps
        // normalPrefab.
        if (purchase.Style == 1)
        {
            prefab = miniPrefab;
        }
        else if (purchase.Style == 2)
        {
            prefab = megaPrefab;
        }
		else if (purchase.Style == 3)
        {
            prefab = tricklePrefab;
        }
		else if (purchase.Style == 4)
        {
            prefab = mechPrefab;
        }
		else if (purchase.Style == 5)
        {
            prefab = promoPrefab;
        }
		else if (purchase.Style == 6)
        {
            prefab = megaPrefab;
        }
		else if (purchase.Style == 7)
        {
            prefab = prototypePrefab;
        }
		else if (purchase.Style == 8)
        {
            prefab = heavyMechPrefab;
        }
        else if (purchase.Style == 9)
        {
            prefab = promoPrefab;
        }
        else if (purchase.Style == 10)
        {
            prefab = advancedPrototypePrefab;
        }
        else if (purchase.Style == 11)
        {
            prefab = nonConverterPrefab;
        }
        else if (purchase.Style == 12 || purchase.Style == 13)
        {
            prefab = alienUnitPrefab;
        }
        else if (purchase.Style == 14)
        {
            prefab = discountedPrefab;
        }
        else if (purchase.Style == 15)
        {
            prefab = halloweenPrefab;
        }
        else if (purchase.Style == 16)
        {
            prefab = christmasPrefab;
        }
        else if (purchase.Style == 17)
        {
            prefab = boxingDayPrefab;
        }
        else if (purchase.Style == 18)
        {
            prefab = armorySuppliesPrefab;
        }
        else if (purchase.Style == 19)
        {
            prefab = roverPrefab;
        }
        else if (purchase.Style == 20)
        {
            prefab = cannonPrefab;
        }
        else if (purchase.Style == 21)
        {
            prefab = covertAgentPrefab;
        }
        else if (purchase.Style == 22)
        {
            prefab = unitDiscountedPrefab;
        }
        else if (purchase.Style == 23)
        {
            prefab = behemothPrefab;
        }
        else if (purchase.Style == 24)
        {
            prefab = hornetPrefab;
        }
        else if (purchase.Style == 25)
        {
            prefab = scorpionPrefab;
        }
        else if (purchase.Style == 26)
        {
            prefab = fireflyPrefab;
        }
        else if (purchase.Style == 27)
        {
            prefab = falconPrefab;
        }

        ShopPurchaseBaseComponent item;
        GameObject shopPurchase2D = UnityUtils.Instantiate2D(prefab, normalContainer);
        // Normal and trickle rows read the base component; all other prefabs read the bundle
        // component, which is stored through its base type.
        if (prefab == normalPrefab || prefab == tricklePrefab)
        {
            item = shopPurchase2D.GetComponent<ShopPurchaseBaseComponent>();
        }
        else
        {
            item = shopPurchase2D.GetComponent<ShopPurchaseBundleComponent>();
        }

        item.Init(purchase, sale);

        // On a duplicate subtype the first component stays in the lookup. The second row remains
        // on screen but gets no price and no button-state updates.
        if (purchaseLookup.ContainsKey(purchase.Subtype))
        {
            LogUtils.LogWarning("Attempt at adding purchase twice! Purchase subtype: " + purchase.Subtype);
        }
        else
        {
            purchaseLookup.Add(purchase.Subtype, item);
        }
    }

    public void ReadyPrices()
    {
        foreach (KeyValuePair<string, ShopPurchaseBaseComponent> kvp in purchaseLookup)
        {
            string subtype = kvp.Key;
            ShopPurchaseBaseComponent purchaseComponent = kvp.Value;

            // purchaseComponent is declared inside the loop, so each callback captures its own
            // row. The success path checks that the row still exists, because a rebuild may have
            // destroyed it before the price arrives.
            PurchasingManager.instance.GetPrice(subtype, delegate (string localisedPrice, float price, string isoCurrencyCode)
            {
                if (purchaseComponent && purchaseComponent.gameObject)
                    purchaseComponent.SetPrice(localisedPrice);
            }, delegate
            {
                // When the price cannot be obtained, the row shows the localized product-not-found
                // text instead.
                purchaseComponent.SetPrice(BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(productNotFound));
            });
        }
    }

    public override bool BlockInput()
    {
        return true;
    }

    public override GameObject[] GetMainHudBGOverlapObjects()
    {
        // Returns the two currency HUD objects, the current HUD's main currency panel and the
        // premium currency panel, that overlap this panel's background.
        MainHUDPanel mainHudPanel = UIController.GetUIController().mainHudPanel;
        return new GameObject[] {
            mainHudPanel.GetCurrentHUD().mainCurrencyHUDPanel.gameObject,
            mainHudPanel.premiumCurrencyHUDPanel.gameObject
        };
    }
}
