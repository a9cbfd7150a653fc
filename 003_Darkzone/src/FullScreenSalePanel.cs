/*
 * Full-screen sale window that holds one prepared layout per sale kind and shows the one matching
 * a sale's target purchase. Show hides every layout and looks the purchase up in the shop. It then
 * calls Init on the chosen layout and only afterwards activates it, so the layout is filled before
 * it appears. If another activity is already open, the panel subscribes to the activity manager's
 * LastActivityEnded event and opens itself once nothing else is showing; otherwise it opens at
 * once.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Core;

public class FullScreenSalePanel : WindowPanel
{
    /// <summary>
    /// Several fields share a class, such as the three unit-sale fields or the many single-unit
    /// fields. Show picks among them by style, so each one can carry its own scene setup while
    /// sharing code.
    /// </summary>
    public FullScreenNormalSale fullScreenNormalSale;
    public FullScreenTrickleSale fullScreenTrickleSale;
    public FullScreenUnitSale fullScreenUnitSale;
    public FullScreenBlackFridaySale fullScreenBlackFridaySale;
    public FullScreenMegaSale fullScreenMegaSale;
    public FullScreenUnitSale fullScreenPrototypeSale;
    public FullScreenUnitSale fullScreenHeavyMechSale;
    public FullScreenMegaSale fullScreenSquadronSale;
    public FullScreenUnitSale fullScreenAdvancedPrototypeSale;
    public FullScreenSingleUnitSale fullScreenInfiltratorSale;
    public FullScreenNonConverterSale fullScreenNonConverterSale;
    public FullScreenDiscountedSale fullScreenDiscountedSale;
    public FullScreenUnitHalloweenSale fullScreenHalloweenSale;
    public FullScreenHeroEquipmentSale fullScreenHeroEquipmentSale;
    public FullScreenSingleUnitSale fullScreenRoverSale;
    public FullScreenSingleUnitSale fullScreenCannonSale;
    public FullScreenSingleUnitSale fullScreenCovertAgentSale;
    public FullScreenSingleUnitDiscountedSale fullScreenCovertAgentDiscountSale;
    public FullScreenSingleUnitSale fullScreenBehemothSale;
    public FullScreenSingleUnitSale fullScreenHornetSale;
    public FullScreenSingleUnitSale fullScreenScorpionSale;
    public FullScreenSingleUnitSale fullScreenFireflySale;
    public FullScreenSingleUnitSale fullScreenFalconSale;

    /// <summary>
    /// Closes through the activity manager rather than hiding the layouts, so the active layout
    /// stays configured until the next Show resets it.
    /// </summary>
    public void OnClose()
    {
        ActivityManager.Close(false);
    }

    /// <summary>
    /// May be called again while the panel is still waiting; each call re-hides and re-inits the
    /// layouts and keeps one subscription.
    /// </summary>
    public void Show(Sale sale)
    {
        // Every layout is hidden first so only the chosen one is visible.
        fullScreenNormalSale.gameObject.SetActive(false);
        fullScreenInfiltratorSale.gameObject.SetActive(false);
        fullScreenHalloweenSale.gameObject.SetActive(false);
        fullScreenTrickleSale.gameObject.SetActive(false);
        fullScreenUnitSale.gameObject.SetActive(false);
        fullScreenBlackFridaySale.gameObject.SetActive(false);
        fullScreenMegaSale.gameObject.SetActive(false);
        fullScreenPrototypeSale.gameObject.SetActive(false);
        fullScreenHeavyMechSale.gameObject.SetActive(false);
        fullScreenSquadronSale.gameObject.SetActive(false);
        fullScreenAdvancedPrototypeSale.gameObject.SetActive(false);
        fullScreenNonConverterSale.gameObject.SetActive(false);
        fullScreenDiscountedSale.gameObject.SetActive(false);
        fullScreenHeroEquipmentSale.gameObject.SetActive(false);
        fullScreenRoverSale.gameObject.SetActive(false);
        fullScreenCannonSale.gameObject.SetActive(false);
        fullScreenCovertAgentSale.gameObject.SetActive(false);
        fullScreenCovertAgentDiscountSale.gameObject.SetActive(false);
        fullScreenBehemothSale.gameObject.SetActive(false);
        fullScreenHornetSale.gameObject.SetActive(false);
        fullScreenScorpionSale.gameObject.SetActive(false);
        fullScreenFireflySale.gameObject.SetActive(false);
        fullScreenFalconSale.gameObject.SetActive(false);

        // The sale only names its target purchase; the purchase data comes from the shop, looked
        // up by TargetPurchase.
        var purchases = GameManager.Instance.InstanceManager.Shop.GetPurchases();
        Purchase purchase = purchases[sale.TargetPurchase];
        // Style picks the layout, and some styles share one. Styles 12, 13 and 17 all use the
        // infiltrator layout, 15 and 16 use the Halloween layout, and any style not listed,
        // including 1 and 2, falls to the normal layout.
        if (purchase.Style == 3)
        {
            fullScreenTrickleSale.Init(this, sale, purchase);
            fullScreenTrickleSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 4)
        {
            fullScreenUnitSale.Init(this, sale, purchase);
            fullScreenUnitSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 5)
        {
            fullScreenBlackFridaySale.Init(this, sale, purchase);
            fullScreenBlackFridaySale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 6)
        {
            // Styles 6 and 9 both use FullScreenMegaSale, but through separate fields.
            fullScreenMegaSale.Init(this, sale, purchase);
            fullScreenMegaSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 7)
        {
            // Styles 7, 8 and 10 use three separate FullScreenUnitSale fields.
            fullScreenPrototypeSale.Init(this, sale, purchase);
            fullScreenPrototypeSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 8)
        {
            fullScreenHeavyMechSale.Init(this, sale, purchase);
            fullScreenHeavyMechSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 9)
        {
            fullScreenSquadronSale.Init(this, sale, purchase);
            fullScreenSquadronSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 10)
        {
            fullScreenAdvancedPrototypeSale.Init(this, sale, purchase);
            fullScreenAdvancedPrototypeSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 13)
        {
            // Style 13 is checked before 12; the order does not matter, since both reach the same
            // layout.
            fullScreenInfiltratorSale.Init(this, sale, purchase);
            fullScreenInfiltratorSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 12)
        {
            fullScreenInfiltratorSale.Init(this, sale, purchase);
            fullScreenInfiltratorSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 11)
        {
            fullScreenNonConverterSale.Init(this, sale, purchase);
            fullScreenNonConverterSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 14)
        {
            fullScreenDiscountedSale.Init(this, sale, purchase);
            fullScreenDiscountedSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 15)
        {
            fullScreenHalloweenSale.Init(this, sale, purchase);
            fullScreenHalloweenSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 16)
        {
            fullScreenHalloweenSale.Init(this, sale, purchase);
            fullScreenHalloweenSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 17)
        {
            fullScreenInfiltratorSale.Init(this, sale, purchase);
            fullScreenInfiltratorSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 18)
        {
            // Style 18 shows the hero-equipment layout, whose Init also fills the loot-box panel.
            fullScreenHeroEquipmentSale.Init(this, sale, purchase);
            fullScreenHeroEquipmentSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 19)
        {
            fullScreenRoverSale.Init(this, sale, purchase);
            fullScreenRoverSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 20)
        {
            fullScreenCannonSale.Init(this, sale, purchase);
            fullScreenCannonSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 21)
        {
            fullScreenCovertAgentSale.Init(this, sale, purchase);
            fullScreenCovertAgentSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 22)
        {
            // Style 22 is the only style that gets the discounted single-unit layout, which
            // fetches a base price to show savings.
            fullScreenCovertAgentDiscountSale.Init(this, sale, purchase);
            fullScreenCovertAgentDiscountSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 23)
        {
            fullScreenBehemothSale.Init(this, sale, purchase);
            fullScreenBehemothSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 24)
        {
            fullScreenHornetSale.Init(this, sale, purchase);
            fullScreenHornetSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 25)
        {
            fullScreenScorpionSale.Init(this, sale, purchase);
            fullScreenScorpionSale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 26)
        {
            fullScreenFireflySale.Init(this, sale, purchase);
            fullScreenFireflySale.gameObject.SetActive(true);
        }
        else if (purchase.Style == 27)
        {
            fullScreenFalconSale.Init(this, sale, purchase);
            fullScreenFalconSale.gameObject.SetActive(true);
        }
        else
        {
            // Fallback for every style not matched above.
            fullScreenNormalSale.Init(this, sale, purchase);
            fullScreenNormalSale.gameObject.SetActive(true);
        }
        
        // When another activity is open, the panel defers itself instead of opening on top. The
        // layout is already filled, so only the opening waits.
        if (ActivityManager.HasActivity())
        {
            ActivityManager manager = ActivityManager.GetActivityManager();
            // Calling Show again while waiting keeps a single subscription.
            manager.LastActivityEnded -= OnActivityEnded;
            manager.LastActivityEnded += OnActivityEnded;
        }
        else
        {
            // No activity is open, so the panel starts its own at once.
            ActivityManager.NewActivity(this, false);
        }
    }

    /// <summary>
    /// Handler for LastActivityEnded. If another activity is still present when it fires, it
    /// returns and stays subscribed so it runs again on the next ending.
    /// </summary>
    public void OnActivityEnded(IActivity source)
    {
        if (ActivityManager.HasActivity())
        {
            return;
        }

        // Opens the panel and then unsubscribes, so later activity endings do not reopen it.
        ActivityManager.NewActivity(this, false);
        ActivityManager manager = ActivityManager.GetActivityManager();
        manager.LastActivityEnded -= OnActivityEnded;
    }

    public override bool DisableBlur()
    {
        return true;
    }

    public override bool BlockInput()
    {
        return true;
    }
}
