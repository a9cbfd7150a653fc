/*
 * Upgrade window for a single outpost, owned either by the current player or by another player's
 * realm city. SetOutpost or SetOutpostAndCity must be called before the panel is enabled, because
 * OnEnable and UpdatePanelData read that state. UpdatePanelData rebuilds the icon, the title, the
 * before/after stat rows and the currency cost rows. It then shows either the plain upgrade button
 * or the buy-and-upgrade button, depending on whether the player can pay the normal costs. A click
 * runs an upgrade task and marks the visible button busy; the response handler then refreshes this
 * panel and the matching outpost panel.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeOutpost : WindowPanel
{
    /// <summary>
    /// UpdatePanelData closes the panel at this level instead of showing an upgrade; the check uses
    /// ==, so the value must match a real level.
    /// </summary>
    public static int OUTPOST_MAX_LEVEL = 5;
    [Translate("Upgrade {0} to Level {1}", false)]public static readonly string outpost_upgrade_label = "outpost_upgrade_label";
    [Translate("Your outpost has been successfully upgraded.", false)]public static readonly string outpostUpgraded = "outpost_upgrade_yours";
    [Translate("Outpost Upgraded!", false)]public static readonly string outpostUpgradedHeader = "outpost_upgrade_header";

    public Text ownerString;
    public Text upgradeString;
    public Image outpostIcon;
    public Button upgradeButton;
    public Text upgradeButtonLabel;
    public GameObject upgradeButtonSpinner;
    public Button buyAndUpgradeButton;
    public Text buyAndUpgradeButtonLabel;
    public Text buyAndUpgradeButtonValue;
    public GameObject buyAndUpgradeButtonSpinner;
    public GameObject statPrefab;
    public GameObject statsPanel;
    public GameObject currencyCostComponent;
    public GameObject resourcesPanel;
    public Text buyAndUpgradePremiumCostText;

    private Structure outpostStructure;
    /// <summary>
    /// Every stat row and cost row this panel instantiates, destroyed together on each refresh and
    /// on disable so rows never pile up.
    /// </summary>
    private List<GameObject> spawnedObjects = new List<GameObject>();
    private RealmCity realmCity;                //owner of this outpost, null if home base

    public void Start()
    {
        upgradeButton.onClick.AddListener(OnUpgradeClick);
        buyAndUpgradeButton.onClick.AddListener(OnBuyAndUpgradeClick);
    }

    public void OnEnable()
    {
        // The owner defaults to the current player and is replaced by the realm city owner's name
        // when the outpost belongs to a city.
        string ownerName = Player.GetCurrentPlayer().GetName();
        if (realmCity != null)
        {
            ownerName = realmCity.player.GetName();
        }
        ownerString.text = LanguageContext.GetScriptLanguageEntry("owner_text") + " [" + ownerName + "]";
        UpdatePanelData();
    }

    private void UpdatePanelData()
    {
        // At maximum level there is nothing to upgrade, so the panel pops itself off the activity
        // stack and builds no rows.
        if (outpostStructure.GetLevel() == OUTPOST_MAX_LEVEL)
        {
            ActivityManager.Back();
            return;
        }
        // This clears the rows from a previous refresh; UpdatePanelData runs again after a
        // successful upgrade and would otherwise duplicate them.
        UnityUtils.ClearGameObjectList(spawnedObjects);
        //Set Data
        var marchResource = ResourceManager.GetMarchResources();
        // Example: a level 2 outpost formats the upgrade label with newLevel 3.
        int newLevel = outpostStructure.GetLevel() + 1;
        var outpostType = GetOutpostType(outpostStructure);
        if (outpostType == OutpostEngineeringButtonPanel.OutpostState.strategic)
        {
            outpostIcon.sprite = marchResource.iconOutpostStrategic;
            upgradeString.text = string.Format(LanguageContext.GetScriptLanguageEntry(outpost_upgrade_label), LanguageContext.GetScriptLanguageEntry("strategic_outpost_text"), newLevel);
        }
        else
        {
            outpostIcon.sprite = marchResource.iconOutpostHarvest;
            upgradeString.text = string.Format(LanguageContext.GetScriptLanguageEntry(outpost_upgrade_label), LanguageContext.GetScriptLanguageEntry("harvest_outpost_text"), newLevel);
        }

        // Definition of the next level; it can be null, and each of the three steps below checks
        // for that.
        StructureLevel nextLevel = (StructureLevel)outpostStructure.GetLevelAt(outpostStructure.Level + 1);
        AddStatsDisplay(nextLevel, outpostType);
        AddCosts(nextLevel);
        DecideButtonDisplay(nextLevel);
    }

    /*Display the results of the station upgrade*/
    private void AddStatsDisplay(StructureLevel nextLevel, OutpostEngineeringButtonPanel.OutpostState outpostType)
    {
        if (outpostType == OutpostEngineeringButtonPanel.OutpostState.strategic)
        {
            var stat = CreateStatPanel();
            // For another player's outpost, null is passed to GetUnitCapacity and the next-level
            // bonus below counts as 0.
            Player player = realmCity != null ? null : Player.GetCurrentPlayer();
            int unitCapacity = outpostStructure.GetUnitCapacity(player);
            stat.labelText.text = LanguageContext.GetScriptLanguageEntry("troop_capacity_text");
            stat.labelValueBefore.text = TextUtils.DisplayShortenedValue(unitCapacity);
            if (nextLevel != null)
            {
                // The next-level capacity is the level's base value plus the player's bonus stat,
                // truncated to int; for example, base 1000 with a bonus of 250.7 gives 1250.
                unitCapacity = nextLevel.UnitCapacity + (player == null ? 0 : (int)(player.GetStatValue("bonus_station_unit_capacity")));
            }
            stat.labelValueAfter.text = TextUtils.DisplayShortenedValue(unitCapacity);
        }
        else
        {
            var stat1 = CreateStatPanel();
            var stat2 = CreateStatPanel();
            //NTO production
            StructureLevel currentLevel = (StructureLevel)outpostStructure.GetCurrentLevel();
            List<Currency> generateResources = currentLevel.GeneratedResources;
            List<Currency> generateLimits = currentLevel.GenerateLimits;
            stat1.labelText.text = LanguageContext.GetScriptLanguageEntry("neutronium_production_text");
            // Only the first generated resource is shown, scaled by 60; a quantity of 5 shows as
            // 300. Quantity is a long, so the product cannot overflow int.
            stat1.labelValueBefore.text = TextUtils.DisplayShortenedValue(generateResources[0].Quantity * 60);
            //NTO capacity
            stat2.labelText.text = LanguageContext.GetScriptLanguageEntry("neutronium_capacity_text");
            stat2.labelValueBefore.text = TextUtils.DisplayShortenedValue(generateLimits[0].Quantity);

            // With no next level, the after values of both rows are left unset here.
            if (nextLevel != null)
            {
                generateResources = nextLevel.GeneratedResources;
                generateLimits = nextLevel.GenerateLimits;
                stat1.labelValueAfter.text = TextUtils.DisplayShortenedValue(generateResources[0].Quantity * 60);
                stat2.labelValueAfter.text = TextUtils.DisplayShortenedValue(generateLimits[0].Quantity);
            }
        }
    }

    // Prepare and add the costs of the next level
    private void AddCosts(StructureLevel nextLevel)
    {
        if (nextLevel == null)
            return;
        List<Cost> nextLevelCosts = nextLevel.GetUpgradeCosts();
        if (nextLevelCosts != null)
        {
            for (int i = 0; i < nextLevelCosts.Count; ++i)
            {
                Cost cost = nextLevelCosts[i];
                // Only currency costs with a positive quantity get a row; other subtypes and zero
                // amounts are skipped.
                if (!cost.Subtype.Equals("currency") || cost.Quantity <= 0) continue;
                var costObject = UnityUtils.InstantiateFromPrefab(currencyCostComponent, resourcesPanel.transform);
                this.spawnedObjects.Add(costObject);
                CurrencyRequirementPanel requirementPanel = costObject.GetComponent<CurrencyRequirementPanel>();
                requirementPanel.SetCost(cost);
            }
        }
    }

    /*Creates an input panel to display key metric values on the current upgrade level.*/
    private HangarDropshipStatPanel CreateStatPanel()
    {
        GameObject statObject = Instantiate(statPrefab);
        spawnedObjects.Add(statObject);
        HangarDropshipStatPanel requirementDisplay = statObject.GetComponent<HangarDropshipStatPanel>();
        // SetParent keeps the world transform by default, so the scale is reset to one to keep the
        // prefab's size inside the stats panel.
        statObject.transform.SetParent(statsPanel.transform);
        statObject.transform.localScale = Vector3.one;
        return requirementDisplay;
    }

    //Determine if the buttons (upgrade or buy and upgrade)
    private void DecideButtonDisplay(StructureLevel nextLevel)
    {
        if (nextLevel != null)
        {
            Player player = Player.GetCurrentPlayer();
            // The plain upgrade is offered only when the player can already pay every cost;
            // otherwise the buy-and-upgrade variant is shown.
            if (UpgradeUtils.ValidateCosts(player, nextLevel.GetUpgradeCosts(), false))
            {
                ShowUpgrade(player, nextLevel);
            }
            else
            {
                ShowBuyAndUpgrade(player, nextLevel);
            }
        }
        else
        {
            //If the nextLevel is null then we are at the max level. Hide the buttons.
            upgradeButton.gameObject.SetActive(false);
            buyAndUpgradeButton.gameObject.SetActive(false);
        }
    }

    // Set up objects for Upgrade display
    private void ShowUpgrade(Player player, StructureLevel nextLevel)
    {
        // Shows the plain upgrade button and hides the buy-and-upgrade one.
        ToggleUpgradeDisplay(false);
    }

    // Set up object for Buy and Upgrade display
    private void ShowBuyAndUpgrade(Player player, StructureLevel nextLevel)
    {
        ToggleUpgradeDisplay(true);
        // The premium currency price that UpgradeUtils computes for this level is shown on the
        // buy-and-upgrade button.
        long premiumCurrencyUpgradeCost = UpgradeUtils.GetPremiumCurrencyUpgrade(nextLevel);
        buyAndUpgradePremiumCostText.text = TextUtils.DisplayShortenedValue(premiumCurrencyUpgradeCost);
        // This path is taken only after ValidateCosts has failed, so here CanUpgrade comes down to
        // whether the player holds enough premium currency.
        buyAndUpgradeButton.interactable = CanUpgrade(player, nextLevel);
    }

    /* Validates upgrade costs & checks premium currency */
    private bool CanUpgrade(Player player, StructureLevel level)
    {
       // If the normal costs can be paid, that is enough; only when they cannot does the premium
       // currency balance decide.
       if (!UpgradeUtils.ValidateCosts(player, level.GetUpgradeCosts(), false))
        {
            //check premium currency
            long premiumCurrencyUpgrade = UpgradeUtils.GetPremiumCurrencyUpgrade(level);
            if (!player.CurrencySet.CanSubtract(EnumUtils.GetCurrencyKey(Currency.PremiumCurrency), premiumCurrencyUpgrade))
            {
                return false;
            }
        }
        return true;
    }

    /*Toggles the upgrade/buy and upgrade button*/
    public void ToggleUpgradeDisplay(bool isBuy) {
        // Exactly one of the two buttons is active afterwards, which ToggleBusyButton relies on to
        // pick its target.
        upgradeButton.gameObject.SetActive(!isBuy);
        buyAndUpgradeButton.gameObject.SetActive(isBuy);
    }

    /*Creates the spinner effect for the current button.*/
    public void ToggleBusyButton(bool isBusy)
    {
        // The busy style goes on whichever button ToggleUpgradeDisplay left active: negative type,
        // inactive text colour and a visible spinner while busy, and neutral style with white text
        // when ready.
        if (upgradeButton.gameObject.activeSelf)
        {
            var buttonType = isBusy ? ButtonType.Negative : ButtonType.NeutralLines;
            ButtonUtils.ChangeButtonType(buttonType, upgradeButton);
            upgradeButtonLabel.color = isBusy ? TextUtils.inactiveColor : Color.white;
            upgradeButtonSpinner.SetActive(isBusy);
        }
        else
        {
            var buttonType = isBusy ? ButtonType.Negative : ButtonType.NeutralLines;
            ButtonUtils.ChangeButtonType(buttonType, buyAndUpgradeButton);
            buyAndUpgradeButtonLabel.color = isBusy ? TextUtils.inactiveColor : Color.white;
            buyAndUpgradeButtonValue.color = isBusy ? TextUtils.inactiveColor : Color.white;
            buyAndUpgradeButtonSpinner.SetActive(isBusy);
        }
    }

    // Set up outpost and realmCity
    public void SetOutpost(Structure outpostStructure)
    {
        // A null city marks the outpost as the current player's own.
        SetOutpostAndCity(outpostStructure, null);
    }

    // Set up outpost and realmCity
    public void SetOutpostAndCity(Structure outpostStructure, RealmCity realmCity)
    {
        // OnEnable, UpdatePanelData and DoUpgradeTask read this state later, so it must be set
        // before the panel is shown.
        this.outpostStructure = outpostStructure;
        this.realmCity = realmCity;
    }

    // Return state of outpost
    private OutpostEngineeringButtonPanel.OutpostState GetOutpostType(Structure outpostStructure) {
        // Any subtype other than outpost_strategic, including unknown ones, is treated as a
        // harvest outpost.
        if (outpostStructure.Subtype.Equals("outpost_strategic")) {
            return OutpostEngineeringButtonPanel.OutpostState.strategic;
        }
        return OutpostEngineeringButtonPanel.OutpostState.harvest;
    }

    // Upgrade button clicked
    private void OnUpgradeClick()
    {
        DoUpgradeTask(false);
    }

    // Buy and upgrade button clicked
    private void OnBuyAndUpgradeClick()
    {
        DoUpgradeTask(true);
    }

    // Upgrade task, attached different events for home or ally outposts
    private void DoUpgradeTask(bool isInstant)
    {
        Player player = Player.GetCurrentPlayer();
        // Without a current player nothing happens and the button keeps its ready state.
        if (player == null)
            return;
        // The button is marked busy before the request, and only the response handlers set it back
        // to ready.
        ToggleBusyButton(true);
        // A city owned by the current player counts as home, so it uses the normal upgrade task
        // rather than the ally one.
        bool isHome = realmCity == null || realmCity.player.UniqueId == player.UniqueId;
        BaseTask upgradeTask;
        if (isHome)
        {
            upgradeTask = new UpgradeStructureTask(outpostStructure, isInstant);
        } else
        {
            upgradeTask = new UpgradeAllyStructureTask(outpostStructure, realmCity.player.UniqueId, isInstant);
        }
        // On failure a warning is logged, the error sound plays and no response handler is
        // attached.
        if (!upgradeTask.Execute())
        {
            LogUtils.LogWarning("Failed to build: " + outpostStructure.Name);
            SoundManager.instance.PlayErrorSFX();
        } else
        {
            SoundManager.instance.PlayButtonPressSFX();
            if (isHome)
            {
                // The handler chosen here decides which outpost panel is refreshed when the
                // response arrives.
                upgradeTask.RequestReceivedEvent += OnRequestReceived;
            } else
            {
                upgradeTask.RequestReceivedEvent += OnAllyRequestReceived;
            }
        }
    }

    //Event leading button back to ready again
    private void OnRequestReceived(object sender, EventArgs e)
    {
        UIController uiController = UIController.GetUIController();
        if (uiController == null)
            return;
        ToggleBusyButton(false);
        // Rebuilds the panel for the new level; if that level is the maximum, UpdatePanelData
        // closes the panel instead.
        UpdatePanelData();
        uiController.mainHudPanel.outpostPanel.RefreshSelectedOutpost();
        // Only home upgrades show a success toast; the ally handler below just refreshes.
        GenericToastPanel.ShowToast(LanguageContext.GetScriptLanguageEntry(outpostUpgradedHeader), LanguageContext.GetScriptLanguageEntry(outpostUpgraded), ToastStyle.Neutral);
    }

    //Event leading button back to ready again
    private void OnAllyRequestReceived(object sender, EventArgs e) {
        UIController uiController = UIController.GetUIController();
        if (uiController == null)
            return;
        ToggleBusyButton(false);
        UpdatePanelData();
        // Refreshes the view panel for another player's outpost instead of the player's own
        // outpost list.
        uiController.mainHudPanel.viewOutpostPanel.RefreshData();
    }

    // Return listed objects for hiding
    public override GameObject[] GetMainHudBGOverlapObjects() {
        // Without a UI controller it returns null; otherwise it returns the two currency HUD
        // panels that overlap this window's background.
        UIController uiController = UIController.GetUIController();
        if (uiController == null)
            return null;
        MainHUDPanel mainHUDPanel = uiController.mainHudPanel;
        return new GameObject[]{mainHUDPanel.GetCurrentHUD().mainCurrencyHUDPanel.gameObject,
            mainHUDPanel.premiumCurrencyHUDPanel.gameObject};
    }

    // Remove all spawned objects
    public void OnDisable()
    {
        // Destroys the rows created by UpdatePanelData so a later enable starts from empty panels.
        UnityUtils.ClearGameObjectList(spawnedObjects);
    }

    // Back button click
    public void OnBackButtonClick()
    {
        ActivityManager.Back();
    }

    // Close button click
    public void OnCloseButtonClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
