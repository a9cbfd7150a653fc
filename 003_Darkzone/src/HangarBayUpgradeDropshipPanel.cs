/*
 * Shows a confirmation window for upgrading a dropship carrier to its next level. Init must run
 * before the object is enabled: it stores the carrier and its target mold, then builds the level
 * label, stat rows, currency costs, sprite and button state. Every object it spawns goes into one
 * shared list, which is cleared on each rebuild and on disable. A button click runs a carrier
 * upgrade task; on success the panel rebuilds itself for the following level and shows a toast.
 */
using MeltaTro.Data;
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

public class HangarBayUpgradeDropshipPanel : WindowPanel
{
    public Text upgradeLabelText;
    public Image dropshipImage;
    public Text buyAndUpgradePremiumCostText;
    public GameObject statsPanel;
    public GameObject currencyCostComponent;
    public GameObject resourcesPanel;
    public GameObject statPrefab;
    public Button upgradeButton;
    public Button buyAndUpgradeButton;
    public GameObject complexRequirementItemPrefab;
    public GameObject complexRequirementStructurePrefab;
    public GameObject complexRequirementPanel;
    public GameObject complexRequirementScrollviewPanel;
    public GameObject resourcesDivider;

    /// <summary>
    /// Set only by Init; OnEnable throws if this or targetUpgradeCarrier is still null, so Init
    /// must be called before the panel is activated.
    /// </summary>
    private Carrier carrier;
    private Carrier targetUpgradeCarrier;

    [Translate("Upgrade {0} to Level {1}?")]
    public static readonly string dropship_upgrade_label = "hangar_bay_upgrade_label";

    [Translate("Dropship Upgraded!")]
    public const string dropshipToastHeader = "dropship_toast_header";

    [Translate("Your {0} has upgraded to Level {1}.")]
    public const string dropshipToastInfo = "dropship_toast_info";

    /// <summary>
    /// Owns every stat row, cost panel and requirement item created here, so a rebuild or disable
    /// can destroy them together.
    /// </summary>
    private List<GameObject> spawnedObjects = new List<GameObject>();

    public void OnEnable()
    {
        if (carrier == null)
        {
            throw new NullReferenceException("carrier has not been set!");
        }

        if (targetUpgradeCarrier == null)
        {
            throw new NullReferenceException("targetUpgradeCarrier has not been set!");
        }

        // Listeners are added here and removed in OnDisable, so repeated open and close cycles
        // never stack duplicate handlers.
        upgradeButton.onClick.AddListener(OnUpgradeClick);
        buyAndUpgradeButton.onClick.AddListener(OnBuyAndUpgradeClick);
    }

    public void Init(Carrier carrier, BelsaNex.ClientUnity.Data.CarrierMold carrierMold)
    {
        this.carrier = carrier;
        this.targetUpgradeCarrier = (Carrier)carrierMold;
        string upgradeLabel = LanguageContext.GetScriptLanguageEntry(dropship_upgrade_label);
        int currentLevel = carrier.Level;

        UnityUtils.ClearGameObjectList(spawnedObjects);

        // Levels are indexed from zero, but the displayed number is the index plus one: with
        // carrier.Level 0 this reads index 1 and the label shows "Level 2".
        CarrierLevel nextLevel = (CarrierLevel)targetUpgradeCarrier.GetLevelAt(currentLevel + 1);

        if (nextLevel != null)
        {
            upgradeLabelText.text = string.Format(upgradeLabel, "<color=white>" + LanguageContext.GetServerLanguageEntry(carrierMold.name) + "</color>", currentLevel + 2);
            AddStats(nextLevel);
            AddCosts(nextLevel);
            DecideButtonDisplay(nextLevel);
            dropshipImage.sprite = ResourceManager.GetDropshipSpriteResource(EnumUtils.GetCarrierSpriteName(carrier.Level + 1, carrierMold.subtype));
        }
        else
        {
            // Closes the window when the mold has no level beyond the current one.
            ActivityManager.Back();
        }
    }

    /// <summary>
    /// Pairs stats by list position, so the current and next levels must list their stats in the
    /// same order; a modifier of 0.15 shows as "+15%".
    /// </summary>
    private void AddStats(CarrierLevel nextLevelMold)
    {
        CarrierLevel currentLevel = (CarrierLevel)targetUpgradeCarrier.GetLevelAt(carrier.Level);

        int numOfStats = nextLevelMold.stats.Count;
        List<Stat> currentStats = currentLevel.stats;
        for (int i = 0; i < numOfStats; i++)
        {
            HangarDropshipStatPanel statPanel = CreateStatPanel();

            Stat nextLevelStat = nextLevelMold.stats[i];
            statPanel.labelText.text = LanguageContext.GetServerLanguageEntry(nextLevelStat.Name);
            statPanel.labelValueAfter.text = "+" + nextLevelStat.Modifier * 100 + "%";

            // A current level with no stats, or with fewer stats than the next level, shows "0%"
            // for the unmatched rows.
            if (currentStats != null && i < currentStats.Count)
            {
                Stat currentLevelStat = currentStats[i];
                statPanel.labelValueBefore.text = "+" + currentLevelStat.Modifier * 100 + "%";
            }
            else
            {
                statPanel.labelValueBefore.text = "0%";
            }
        }
    }

    private HangarDropshipStatPanel CreateStatPanel()
    {
        GameObject statPanelObject = GameObject.Instantiate(statPrefab);
        spawnedObjects.Add(statPanelObject);
        HangarDropshipStatPanel statPanel = statPanelObject.GetComponent<HangarDropshipStatPanel>();
        statPanelObject.transform.SetParent(statsPanel.transform);
        statPanelObject.transform.localScale = Vector3.one;

        return statPanel;
    }

    /// <summary>
    /// Only costs whose subtype is "currency" and whose quantity is above zero get a display panel;
    /// any other cost is not shown.
    /// </summary>
    private void AddCosts(CarrierLevel nextLevel)
    {
        List<Cost> costs = nextLevel.costs;
        if (costs != null)
        {
            for (int i = 0; i < costs.Count; i++)
            {
                Cost cost = costs[i];
                if (cost.Subtype.Equals("currency"))
                {
                    if (cost.Quantity > 0)
                    {
                        GameObject currencyReqObj = UnityUtils.InstantiateFromPrefab(currencyCostComponent, resourcesPanel.transform);
                        spawnedObjects.Add(currencyReqObj);
                        CurrencyRequirementPanel currencyPanel = currencyReqObj.GetComponent<CurrencyRequirementPanel>();
                        currencyPanel.SetCost(cost);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the plain upgrade button when the player can pay the listed costs, and otherwise offers
    /// the premium buy-and-upgrade path.
    /// </summary>
    private void DecideButtonDisplay(CarrierLevel nextLevel)
    {
        Player player = Player.GetCurrentPlayer();
        if (UpgradeUtils.ValidateCosts(player, nextLevel.costs))
        {
            ShowUpgrade(player, nextLevel);
        }
        else
        {
            ShowBuyAndUpgrade(player, nextLevel);
        }
    }

    /// <summary>
    /// When requirements are unmet, both buttons are hidden and the requirement panel takes their
    /// place, whatever isBuy says.
    /// </summary>
    public void ToggleUpgradeDisplay(bool isBuy, bool hasRequirements)
    {
        if (hasRequirements)
        {
            upgradeButton.gameObject.SetActive(!isBuy);
            buyAndUpgradeButton.gameObject.SetActive(isBuy);
            complexRequirementPanel.SetActive(false);
            resourcesDivider.SetActive(true);
        }
        else
        {
            upgradeButton.gameObject.SetActive(false);
            buyAndUpgradeButton.gameObject.SetActive(false);
            complexRequirementPanel.SetActive(true);
            resourcesDivider.SetActive(false);
        }
    }

    private void ShowUpgrade(Player player, CarrierLevel nextLevel)
    {
        bool hasRequirements = nextLevel.HasRequirements(player);
        ToggleUpgradeDisplay(false, hasRequirements);
        if (!hasRequirements)
        {
            // Lists the unmet requirements in the scroll view; these items are added to
            // spawnedObjects so they are cleared along with the rest.
            HangerBayPanel.CreateRequirementDisplay(nextLevel.requirements, complexRequirementStructurePrefab, complexRequirementItemPrefab, complexRequirementScrollviewPanel, spawnedObjects);
        }
        else
        {
            upgradeButton.interactable = CanUpgrade(nextLevel);
        }
    }

    private void ShowBuyAndUpgrade(Player player, CarrierLevel nextLevel)
    {
        bool hasRequirements = nextLevel.HasRequirements(player);
        ToggleUpgradeDisplay(true, hasRequirements);
        if (!hasRequirements)
        {
            HangerBayPanel.CreateRequirementDisplay(nextLevel.requirements, complexRequirementStructurePrefab, complexRequirementItemPrefab, complexRequirementScrollviewPanel, spawnedObjects);
        }
        else
        {
            // The premium price is recomputed from the level on every rebuild and shown in
            // shortened form on the button.
            long premiumCost = UpgradeUtils.GetPremiumCurrencyUpgrade(nextLevel);
            buyAndUpgradePremiumCostText.text = TextUtils.DisplayShortenedValue(premiumCost);
            buyAndUpgradeButton.interactable = CanUpgrade(nextLevel);
        }
    }

    /// <summary>
    /// Requirements must hold first; if regular costs cannot be paid, the player must be able to
    /// subtract the premium price instead.
    /// </summary>
    private bool CanUpgrade(CarrierLevel level)
    {
        Player player = Player.GetCurrentPlayer();
        if (!level.HasRequirements(player))
        {
            return false;
        }

        if (!UpgradeUtils.ValidateCosts(player, level.costs))
        {
            long premiumCost = UpgradeUtils.GetPremiumCurrencyUpgrade(level);
            if (!player.CurrencySet.CanSubtract(EnumUtils.GetCurrencyKey(Currency.PremiumCurrency), premiumCost))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the main and premium currency HUD panels so the window overlaps them as background
    /// objects.
    /// </summary>
    public override GameObject[] GetMainHudBGOverlapObjects()
    {
        MainHUDPanel hudPanel = UIController.GetUIController().mainHudPanel;
        return new GameObject[]
        {
            hudPanel.GetCurrentHUD().mainCurrencyHUDPanel.gameObject,
            hudPanel.premiumCurrencyHUDPanel.gameObject
        };
    }

    private void OnUpgradeClick()
    {
        DoUpgradeTask(false);
    }

    private void OnBuyAndUpgradeClick()
    {
        DoUpgradeTask(true);
    }

    /// <summary>
    /// isInstant is true only for the buy-and-upgrade button. A failed task only logs a warning and
    /// leaves the panel as it was.
    /// </summary>
    private void DoUpgradeTask(bool isInstant)
    {
        BaseTask upgradeTask = new CarrierUpgradeTask(carrier, targetUpgradeCarrier, isInstant);
        if (!upgradeTask.Execute())
        {
            LogUtils.LogWarning("Failed to Upgrade Carrier");
        }
        else
        {
            Upgraded();
        }
    }

    private void Upgraded()
    {
        //changed so that if the player still had enough resources to upgrade, it will take it out if they hit the upgrade button again.
        Init(carrier, carrier.Mold);
        // The toast reads the level after Init has rebuilt the panel and shows it as carrier.Level
        // plus one.
        string upgradedToast = LanguageContext.GetScriptLanguageEntry(dropshipToastHeader);
        string upgradedName = LanguageContext.GetServerLanguageEntry(carrier.Name);
        string upgradedInfo = string.Format(LanguageContext.GetScriptLanguageEntry(dropshipToastInfo), upgradedName, carrier.Level + 1);
        GenericToastPanel.ShowToast(upgradedToast, upgradedInfo, ToastStyle.Neutral);
    }

    /// <summary>
    /// Destroys spawned rows and unhooks both buttons, so the next OnEnable starts with no leftover
    /// objects or listeners.
    /// </summary>
    public void OnDisable()
    {
        UnityUtils.ClearGameObjectList(spawnedObjects);

        upgradeButton.onClick.RemoveListener(OnUpgradeClick);
        buyAndUpgradeButton.onClick.RemoveListener(OnBuyAndUpgradeClick);
    }

    public void OnBackButtonClick()
    {
        ActivityManager.Back();
    }

    public void OnCloseButtonClick()
    {
        ActivityManager.Back();
    }

    /// <summary>
    /// Returning true stops input from reaching anything behind this window while it is open.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }
}
