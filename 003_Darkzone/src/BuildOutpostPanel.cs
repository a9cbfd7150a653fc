/*
 * Window for building an outpost at a chosen map position. Init stores the destination and
 * location and picks a harvest or strategic title, icon and description depending on
 * location.IsHarvestTile. It then fills in the coordinates, the distance from the player's home
 * and the currency balances. One of two sub-panels is shown, depending on whether the inventory
 * holds the mobile outpost vehicle item. The player can buy that item with premium or alliance
 * currency, and the use button hands the destination to the march start panel with the Build
 * intent; Init must run first because both read the stored destination.
 */
using System;
using UnityEngine;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;
using MeltaTro.UI;

public class BuildOutpostPanel : WindowPanel
{
    /// <summary>
    /// Each key below is paired with an attribute holding its English text; the keys are looked up
    /// through LanguageContext.GetScriptLanguageEntry.
    /// </summary>
    [Translate("NEUTRONIUM MINE DISCOVERED!")]
    public static readonly string BuildNeutroniumOutpostHeaderTitle = "build_neutronium_outpost_header_title";
    [Translate("STRATEGIC LOCATION SELECTED!")]
    public static readonly string BuildStategicOutpostHeaderTitle = "build_strategic_outpost_header_title";
    [Translate("You deploy a Mobile Outpost Vehicle to build a Resource Outpost here.")]
    public static readonly string BuildResourceOutpostHeaderDescriptionMOV = "build_resource_outpost_header_description_mov";
    [Translate("You deploy a Mobile Outpost Vehicle to build a Strategic Outpost here.")]
    public static readonly string BuildStrategicOutpostHeaderDescriptionMOV = "build_strategic_outpost_header_description_mov";
    [Translate(" from Facility")]
    public static readonly string DistanceFromFacility = "distance_from_facility";
    [Translate("Not Enough Currency")]
    public const string errorTitleTag = "build_outpost_error_not_enough_currency_title";
    [Translate("You do not have enough currency to complete this transaction")]
    public const string errorMessageTag = "build_outpost_error_not_enough_currency_message";


    public Text headerTitle;
    public Text headerText;
    public Image destinationIcon;

    public OutpostMovAvailablePanel availablePanel;
    public OutpostMovUnavailablePanel unavailablePanel;

    public Button cancelButton;
    public Text cancelButtonText;

    public Text locationCoords;
    public Text distanceFromFacility;
    public Text allianceCurrency;
    public Text premiumCurrency;

    private RealmVector destination;
    private Location location;

    public void Awake()
    {
        // When no entry exists, the button keeps its prefab text.
        string cancelScriptValue = LanguageContext.GetScriptLanguageEntry(LanguageDefines.CancelTextTag);
        if (cancelScriptValue != null)
        {
            cancelButtonText.text = cancelScriptValue;
        }
    }

    public void Init(RealmVector destination, Location location)
    {
        this.destination = destination;
        this.location = location;

        MarchResources marchResources = ResourceManager.GetMarchResources();
        // The strategic icon and title are the defaults; a harvest tile overrides both, and a null
        // location stays strategic.
        destinationIcon.sprite = marchResources.iconOutpostStrategic;

        string headerTitleScriptValue = LanguageContext.GetScriptLanguageEntry(BuildStategicOutpostHeaderTitle);
        if (location != null && location.IsHarvestTile())
        {
            headerTitleScriptValue = LanguageContext.GetScriptLanguageEntry(BuildNeutroniumOutpostHeaderTitle);
            destinationIcon.sprite = marchResources.iconOutpostHarvest;
        }

        if (headerTitleScriptValue != null)
        {
            headerTitle.text = headerTitleScriptValue;
        }

        Refresh();
        SetCurrencies();
    }

    void SetCurrencies()
    {
        string shardKey = EnumUtils.GetCurrencyKey(Currency.PremiumCurrency);
        Currency shardCurrency = Player.GetCurrentPlayer().CurrencySet.Get(shardKey);

        // A currency missing from the set is shown as 0.
        long numberOfShards = 0;
        if (shardCurrency != null)
        {
            numberOfShards = shardCurrency.Quantity;
        }
        premiumCurrency.text = TextUtils.DisplayShortenedValue(numberOfShards);

        string allianceKey = EnumUtils.GetCurrencyKey(CurrencyType.Alliance);
        Currency allianceCurrency = Player.GetCurrentPlayer().CurrencySet.Get(allianceKey);

        long numberOfAlliance = 0;
        if (allianceCurrency != null)
        {
            numberOfAlliance = allianceCurrency.Quantity;
        }
        this.allianceCurrency.text = TextUtils.DisplayShortenedValue(numberOfAlliance);
    }

    void Refresh()
    {
        UpdateHeaderDescription();
        UpdateLocationDescription();

        UpdatePanels();
    }

    void UpdatePanels()
    {
        Player player = Player.GetCurrentPlayer();
        // Exactly one of the two sub-panels is active, and only the visible one is refreshed.
        if (player.Inventory.HasItem(March.MobileOutpostVehicleItem))
        {
            unavailablePanel.gameObject.SetActive(false);
            availablePanel.gameObject.SetActive(true);

            availablePanel.Refresh();
        } else
        {
            availablePanel.gameObject.SetActive(false);
            unavailablePanel.gameObject.SetActive(true);

            unavailablePanel.Refresh();
        }
    }

    void UpdateLocationDescription()
    {
        locationCoords.text = string.Format("[ {0}, {1} ] ", destination.x, destination.y);
        // The distance keeps at most one decimal, so 12.345 shows as "12.3 km" followed by the
        // localized suffix.
        distanceFromFacility.text = string.Format("{0:0.#} km", MarchStartPanel.GetDistance(destination, Player.GetCurrentHome())) + LanguageContext.GetScriptLanguageEntry(DistanceFromFacility);
    }

    void UpdateHeaderDescription()
    {
        Player player = Player.GetCurrentPlayer();

        // Without a current player, the header text is left unchanged.
        if (player == null)
        {
            return;
        }

        string resourceTag = null;
        if(location != null && location.IsHarvestTile())
        {
            resourceTag = BuildResourceOutpostHeaderDescriptionMOV;
        }else
        {
            resourceTag = BuildStrategicOutpostHeaderDescriptionMOV;
        }

        string tag = LanguageContext.GetScriptLanguageEntry(resourceTag);
        headerText.text = tag;
    }

    public void OnUseButton()
    {
        UIController uiController = UIController.GetUIController();
        if(uiController == null || uiController.marchUI == null)
        {
            return;
        }

        // open march start dialog
        MarchStartPanel window = uiController.marchUI.marchStartPanel;
        // The march start panel is a shared instance owned by marchUI; it is re-initialised here
        // with the Build intent and this destination.
        window.Init(MarchIntent.Build, destination);
        ActivityManager.Show(window, false);
    }

    public void OnBuyShardsButton()
    {
        BuyWith(Currency.PremiumCurrency);
    }

    public void OnBuyAllianceButton()
    {
        BuyWith(CurrencyType.Alliance);
    }

    void BuyWith(CurrencyType currencyType)
    {
        Player p = Player.GetCurrentPlayer();
        string currencyIconName = EnumUtils.GetCurrencyKey(currencyType);
        long cost = GetCost(currencyType);

        // Affordability is checked locally first; when the check fails, an OK notification is
        // shown and no purchase is attempted.
        if (!p.CurrencySet.CanSubtract(currencyIconName, cost))
        {
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(errorTitleTag), LanguageContext.GetScriptLanguageEntry(errorMessageTag), NotificationStyle.Attention,
                NotificationBoxDisplayType.Default, NotificationButtonStyle.DefaultButtonOk);
        } else
        {
            // The cost index tells the purchase which of the item's cost options, and so which
            // currency, to pay with.
            BuyItemTask buyTask = new BuyItemTask(March.MobileOutpostVehicleItem, GetCostIndex(currencyType));

            if (buyTask.Execute())
            {
                // After a successful purchase, both the sub-panel choice and the balances are
                // redrawn to match the new inventory and currency.
                Refresh();
                SetCurrencies();
            }
        }
    }

    public static int GetCostIndex(CurrencyType currencyType)
    {
        ItemMold movMold = MoldManager.Get().GetMold<ItemMold>(March.MobileOutpostVehicleItem);
        string currencyString = EnumUtils.GetCurrencyKey(currencyType);

        // Each cost entry is identified by the currency of its first cost, so every entry needs at
        // least one cost; the first entry that matches the currency wins.
        for (int i = 0; i < movMold.item_costs.Length; i++)
        {
            ItemCostsMold itemCost = movMold.item_costs[i];
            CostMold cost = itemCost.costs[0];
            if (cost.target_subtype.Equals(currencyString))
            {
                return i;
            }
        }

        LogUtils.LogWarning("No cost for mov vehicle?!");
        // -1 signals that the item has no cost in this currency.
        return -1;
    }

    public static long GetCost(CurrencyType currencyType)
    {
        ItemMold movMold = MoldManager.Get().GetMold<ItemMold>(March.MobileOutpostVehicleItem);
        string currencyString = EnumUtils.GetCurrencyKey(currencyType);

        for(int i = 0; i < movMold.item_costs.Length; i++)
        {
            ItemCostsMold itemCost = movMold.item_costs[i];
            CostMold cost = itemCost.costs[0];
            if(cost.target_subtype.Equals(currencyString))
            {
                return cost.quantity;
            }
        }

        LogUtils.LogWarning("No cost for mov vehicle?!");
        // 0 is returned when no cost entry matches, after the same warning.
        return 0;
    }

    public void OnCancelButton()
    {
        ActivityManager.Close(true);
    }

    public override bool BlockInput()
    {
        return true;
    }

    public override bool DarkBlur()
    {
        return true;
    }
}
