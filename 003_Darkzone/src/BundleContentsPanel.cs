/*
 * Shows the contents of a purchasable bundle as a scrolling list of rows, with one row per reward
 * entry, and drives its price label and optional sale countdown. PopulatePanel is called with the
 * purchase. OnEnable then asks the purchasing manager for a localised price, which comes back
 * through SetPrice and swaps the spinner for the price text. Rows are kept in scrollElements so
 * the next PopulatePanel can destroy them before building new ones. When a sale is passed,
 * SaleCountdown runs once a second and hides the panel when the sale expires; without a sale, the
 * timer and the buy controls are hidden.
 */
using DG.Tweening;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using Scripts.Purchasing;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class BundleContentsPanel : WindowPanel
{
    public GameObject scrollingElement;
    public GameObject scrollview;
    public Text priceText;
    public Image priceSpinner;
    public Text countdownTimerText;
    public Button buyButton;
    public Button buyDLCButton;
    public GameObject countdownTimer;
    public GameObject countdownLabel;

    /// <summary>
    /// Rows created by the last PopulatePanel call; this panel owns them and ClearScrollElements
    /// destroys them.
    /// </summary>
    List<GameObject> scrollElements = new List<GameObject>();

    Purchase purchase;
    Sale sale;

    /// <summary>
    /// Steam store id opened by OnDLCBuy, replaced on each PopulatePanel call.
    /// </summary>
    int steamDLCid;

    public BundleContentsPanel()
    {
    }
    
    /// <summary>
    /// Callback target for the price lookup in OnEnable. Without a sale the text is blanked even
    /// when a price arrived, so only sale bundles show a figure. The spinner is hidden either way.
    /// </summary>
    public void SetPrice(string price)
    {
        priceText.text = sale == null ? string.Empty : price;
        priceSpinner.gameObject.SetActive(false);
        priceText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the row list in a fixed order: units, the first alliance cache, the high-roller
    /// unlock row, currencies, then items. Each row is a clone of scrollingElement under scrollview
    /// and is filled through its BundleContentsComponent. Icons are replaced only when a sprite is
    /// found, so missing art leaves the prefab's icon in place.
    /// </summary>
    public void PopulatePanel(Purchase purchase, Sale sale, SteamDlcPanel.dlcPurchaseState state, int steamDLCid)
    {
        this.purchase = purchase;
        this.sale = sale;
        Reward reward = purchase.Reward;
        this.steamDLCid = steamDLCid;

        Player player = Player.GetCurrentPlayer();

        // Rows from the previous call are destroyed first, otherwise reopening the panel would
        // stack duplicate rows.
        ClearScrollElements();

        // Controls are reset to their shown state here because the no-sale branch below hides them
        // and the panel object is reused.
        countdownTimer.gameObject.SetActive(true);
        countdownLabel.gameObject.SetActive(true);

        buyButton.gameObject.SetActive(true);
        buyDLCButton.gameObject.SetActive(false);
        priceText.gameObject.SetActive(true);

        for (int i = 0; i < reward.GetUnits().Count; i++)
        {
            GameObject go = UnityUtils.Instantiate2D(scrollingElement, scrollview);
            scrollElements.Add(go);
            
            BundleContentsComponent bundleComp = go.GetComponent<BundleContentsComponent>();
            Unit resource = reward.GetUnits()[i];

            bundleComp.itemName.text = LanguageContext.GetServerLanguageEntry(resource.GetName());
            bundleComp.quantityLabel.text = CostUtils.LargeValueFormat(resource.Quantity);

            Sprite sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(resource.Subtype));

            if (sprite != null)
            {
                bundleComp.icon.sprite = sprite;
            }
        }

        // Only the first cache is listed, always with quantity 1, and a null first entry adds no
        // row.
        if (purchase.Reward.GetCaches().Count > 0 && purchase.Reward.GetCaches()[0] != null)
        {
            GameObject go = UnityUtils.Instantiate2D(scrollingElement, scrollview);
            scrollElements.Add(go);
            BundleContentsComponent bundleComp = go.GetComponent<BundleContentsComponent>();

            MoldManager moldManager = MoldManager.Get();
            CacheMold cacheMold = moldManager.GetMold<CacheMold>(purchase.Reward.GetCaches()[0].Subtype);

            bundleComp.itemName.text = LanguageContext.GetServerLanguageEntry(cacheMold.GetName());
            bundleComp.quantityLabel.text = "1";

            Sprite sprite = ResourceManager.GetAllianceCacheSpriteResource(EnumUtils.GetAllianceCacheSpriteName(EnumUtils.GetAllianceCacheType(purchase.Reward.GetCaches()[0].Subtype)));

            if (sprite != null)
            {
                bundleComp.icon.sprite = sprite;
            }
        }

        // The unlock row is added for tier 50 and above only while the player does not yet have
        // high spin enabled, and no icon is set for it.
        if (!player.HighSpinEnabled && purchase.Tier >= 50)
        {
            GameObject go = UnityUtils.Instantiate2D(scrollingElement, scrollview);
            scrollElements.Add(go);
            BundleContentsComponent bundleComp = go.GetComponent<BundleContentsComponent>();

            bundleComp.itemName.text = LanguageContext.GetScriptLanguageEntry(ShopItemData.highRollerUnlock);
            bundleComp.quantityLabel.text = "1";
        }

        for (int i = 0; i < reward.GetCurrencies().Count; i++)
        {
            GameObject go = UnityUtils.Instantiate2D(scrollingElement, scrollview);
            scrollElements.Add(go);

            BundleContentsComponent bundleComp = go.GetComponent<BundleContentsComponent>();
            Currency resource = reward.GetCurrencies()[i];

            bundleComp.itemName.text = LanguageContext.GetServerLanguageEntry(resource.GetName());
            bundleComp.quantityLabel.text = CostUtils.LargeValueFormat(resource.Quantity);

            Sprite sprite = ResourceManager.GetCurrencySpriteResource(EnumUtils.GetCurrencySpriteName(resource.Subtype));

            if (sprite != null)
            {
                bundleComp.icon.sprite = sprite;
            }
        }

        for (int i = 0; i < reward.GetItems().Count; i++)
        {
            GameObject go = UnityUtils.Instantiate2D(scrollingElement, scrollview);
            scrollElements.Add(go);
            
            BundleContentsComponent bundleComp = go.GetComponent<BundleContentsComponent>();
            Item resource = reward.GetItems()[i];

            bundleComp.itemName.text = LanguageContext.GetServerLanguageEntry(resource.GetName());
            // Item quantities are shown unformatted, unlike units and currencies, which go through
            // LargeValueFormat.
            bundleComp.quantityLabel.text = resource.Quantity.ToString();
            bundleComp.icon.sprite = SpriteUtils.GetLargeSprite(EnumUtils.GetItemTypeFromSubtype(resource.Subtype));
        }

        // The price text stays hidden behind the spinner until SetPrice runs.
        priceText.gameObject.SetActive(false);
        priceSpinner.gameObject.SetActive(true);

        // Cancels any countdown left from an earlier bundle, so at most one repeating invoke runs
        // against the current sale.
        CancelInvoke("SaleCountdown");

        if (sale != null && !IsInvoking("SaleCountdown"))
        {
            // The first tick runs immediately (delay 0), so the timer text is filled before the
            // first second passes.
            InvokeRepeating("SaleCountdown", 0f, 1f);
        }
        else if (sale == null)
        {
            countdownTimer.gameObject.SetActive(false);
            countdownLabel.gameObject.SetActive(false);

            LogUtils.LogWarning("purchase state: " + state);

            if (state == SteamDlcPanel.dlcPurchaseState.Bought)
            {
                buyButton.gameObject.SetActive(false);
                priceText.gameObject.SetActive(false);
            }
            else
            {
                buyButton.gameObject.SetActive(false);
                buyDLCButton.gameObject.SetActive(false);
                priceText.gameObject.SetActive(false);
            }
            
        }
    }

    /// <summary>
    /// The price lookup runs on every enable and uses the purchase stored by the last PopulatePanel
    /// call. A missing product shows the localised not-found text through the same SetPrice path.
    /// </summary>
    public void OnEnable()
    {
        PurchasingManager.instance.GetPrice(
            purchase, 
            (localisedPrice, price, isoCurrencyCode) =>
                {
                    SetPrice(localisedPrice);
                },
                () =>
                {
                    SetPrice(LanguageContext.GetScriptLanguageEntry(ShopPanel.productNotFound));
                });
    }
    
    void ClearScrollElements()
    {
        for (int i = 0; i < scrollElements.Count; i++)
        {
            Destroy(scrollElements[i]);
        }

        scrollElements.Clear();
    }

    public void CloseButtonOnClick()
    {
        ActivityManager.Back();
    }

    /// <summary>
    /// Hands the actual purchase to the shop panel, then closes this panel.
    /// </summary>
    public void OnBuy()
    {
        UIController.GetUIController().mainHudPanel.shopPanel.Buy(purchase);
        ActivityManager.Back();
    }

    public void OnDLCBuy()
    {
        if (ActivityManager.HasActivity())
        {
            ActivityManager.Back();
        }

        Application.OpenURL("steam://store/" + steamDLCid);
    }

    public override bool BlockInput()
    {
        return true;
    }

    /// <summary>
    /// Remaining seconds are shown as hours:minutes:seconds with days folded into hours. For
    /// example, 90061 s is 1 day 1:01:01 and is shown as 25:01:01. At zero or below, the panel
    /// object is deactivated, and the text is still written for that tick.
    /// </summary>
    void SaleCountdown()
    {
        long timeLeft = sale.ExpireTime - TimerManager.GetServerTimeSeconds();

        if (timeLeft <= 0)
        {
            gameObject.SetActive(false);
        }

        System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(timeLeft);

        string countdown = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours + (timeSpan.Days * 24), timeSpan.Minutes, timeSpan.Seconds);
        countdownTimerText.text = countdown;
    }
}
