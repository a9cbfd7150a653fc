/*
 * Runs a window where the player chooses how many of one unit or defense to order at a production
 * structure, as a timed order or an instant one paid in premium currency. PopulatePanel stores the
 * structure, the unit and the structure's production queue, builds the currency cost rows and the
 * stats views, and attaches button listeners. SetupPanel then picks a layout: event unit, locked
 * by requirements, free to train, training this unit, or facility busy with another unit. The
 * slider fraction becomes a quantity of the city's production capacity, capped by the structure
 * level's static capacity, and OnSliderValueChange recomputes costs, times and button states from
 * it. A coroutine polls the queue timer while production runs, and OnDisable removes the listeners
 * added during setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using DG.Tweening;
using MeltaTro.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Activity;

/// <summary>
/// Every method reads the structure, unit or queue fields, so PopulatePanel must run before any
/// handler, tab or button is used.
/// </summary>
public class TroopBuildingPanel : WindowPanel
{
    /// <summary>
    /// Each constant below is a localization key passed to LanguageContext.GetScriptLanguageEntry,
    /// and the Translate attribute carries its default text. The {0} and {1} placeholders are
    /// filled by string.Format or StringUtils.SafeFormat where the key is used.
    /// </summary>
    [Translate("Type: ")]
    public const string typeText = "type_text";

    [Translate("Weak vs: ")]
    public const string weakVsText = "weak_vs_text";

    [Translate("Strong vs: ")]
    public const string strongVsText = "strong_vs_text";

    [Translate("Facility in use")]
    public const string facilityInUse = "facility_in_use";

    [Translate("Unit Locked")]
    public const string unitLocked = "unit_locked";

    [Translate("Defense Locked")]
    public const string defenseLocked = "defense_locked";

    [Translate("At Capacity")]
    public const string atCapacity = "at_capacity";

    [Translate("Maximum Defenses Built")]
    public const string maximumDefensesBuilt = "maximum_defenses_built";

    [Translate("Instant Train {0}")]
    public const string instantTrainWithCost = "instant_train_with_cost";

    [Translate("Instant Train")]
    public const string instantTrain = "instant_train";

    [Translate("Train")]
    public const string train = "train";

    /// <summary>
    /// UpdateProgressBar fills this with the queue's remaining production time for structures that
    /// are neither Wall nor Factory; buildTimeRemaining is the Wall and Factory counterpart.
    /// </summary>
    [Translate("Training...\n{0} remaining")]
    public const string trainingTimeRemaining = "training_time_remaining";

    [Translate("{0} To Train (Per Unit)")]
    public const string trainingTimePerUnit = "training_time_per_unit";

    [Translate("{0} To Train")]
    public const string trainingTime = "training_time";

    [Translate("Units Produced")]
    public const string trainingCompleteTitle = "training_complete_title";

    /// <summary>
    /// In OnInstantTrainClick, {0} gets the quantity formatted by CostUtils.LargeValueFormat and
    /// {1} gets the unit's server-localized name.
    /// </summary>
    [Translate("You have successfully trained {0} x {1}!")]
    public const string trainingCompleteInfo = "training_complete_info";

    [Translate("Instant Build {0}")]
    public const string instantBuildWithCost = "instant_build_with_cost";

    [Translate("Instant Build")]
    public const string instantBuild = "instant_build";

    [Translate("Build")]
    public const string build = "build";

    [Translate("Building...\n{0} remaining")]
    public const string buildTimeRemaining = "build_time_remaining";

    [Translate("Building...")]
    public const string building = "building";

    [Translate("{0} To Build (Per Defense)")]
    public const string buildingTimePerDefense = "building_time_per_defense";

    [Translate("{0} To Build")]
    public const string buildingTime = "building_time";

    /// <summary>
    /// Toast title after an instant order at a Wall structure. Factory uses vehiclesCompleteTitle
    /// and every other structure type uses trainingCompleteTitle.
    /// </summary>
    [Translate("Defenses Produced")]
    public const string defensesCompleteTitle = "building_complete_title";

    [Translate("Vehicles Produced")]
    public const string vehiclesCompleteTitle = "vehicles_complete_title";

    [Translate("You have successfully built {0} x {1}!")]
    public const string buildingCompleteInfo = "building_complete_info";

    /// <summary>
    /// UpdateHousedUnitsLabel puts this after the combined count of the unit in the city and in
    /// bunkers.
    /// </summary>
    [Translate("Housed")]
    public const string housedLabel = "building_units_housed";

    [Translate("To Train (Per Unit)")]
    public const string toTrainPerUnitLabel = "building_to_train_per_unit";

    [Translate("remaining")]
    public const string remainingLabel = "units_remaining";

    /// <summary>
    /// OnTabClick shows statsPanel and bonusesPanel one at a time.
    /// </summary>
    public GameObject statsPanel;

    public GameObject bonusesPanel;

    public Image unitIcon;

    public Text headerLabel;

    public Button statTab;

    public Button bonusTab;

    public Text unitTypeLabel;

    public Text unitStrengthLabel;

    public Text unitWeaknessLabel;

    /// <summary>
    /// Normally shows the housed count. IsUnitTrainable and SetupOtherUnitBuilding overwrite it
    /// with a locked or facility-in-use message.
    /// </summary>
    public Text unitCountLabel;

    public GameObject padlock;

    public Button instantTrainButton;

    public Text instantTrainButtonLabel;

    public GameObject instantTrainButtonCurrencyIcon;

    public Button standardTrainButton;

    public Text standardTrainButtonLabel;

    public Text eventUnitDescription;

    public Transform bonusesScrollview;

    public TroopStatsPanelDefenses defenseGraphPanel;

    public TroopStatsPanelUnits unitGraphPanel;

    /// <summary>
    /// Holds a fraction of the available production capacity, not a unit count.
    /// GetProductionFromSlider turns it into a quantity.
    /// </summary>
    public Slider trainingSlider;

    public Text trainingSliderLabel;

    public Text trainingTimeCounter;

    /// <summary>
    /// Follows the running queue's timer. It is shown only while a timed order is being produced.
    /// </summary>
    public Slider productionProgressBar;

    public GameObject productionIndicator;

    public GameObject currencyCostComponent;

    public GameObject currencyCostContainer;

    public Transform currencyRequirementPanel;

    public TroopStatsHelpPanel troopStatsHelpPanel;

    public Button largeTroopStatsHelpButton;

    public Button smallTroopStatsHelpButton;

    public Button trashDefensesButton;

    public GameObject requirementPanel;

    /// <summary>
    /// PopulateRequirements fills these two panels from requirements of subtype "structure" and
    /// "research" only.
    /// </summary>
    public ComplexStructureRequirementPanel buildingRequirement;

    public ComplexResearchRequirementPanel researchRequirement;

    /// <summary>
    /// ButtonActivationToggle puts one of these two sprites on a button's Image, depending on
    /// whether the button is active.
    /// </summary>
    public Sprite activeButtonSprite;

    public Sprite inactiveButtonSprite;

    /// <summary>
    /// Limit on the summed width of cost panels in one row, spacing included. ArrangeCostPanels
    /// starts a new row when the limit is passed.
    /// </summary>
    private static readonly int currencyRequirementPanelWidth = 740;

    /// <summary>
    /// Currency cost panels created by SetupCostPanel. OnSliderValueChange updates them in place
    /// and ClearCosts destroys them.
    /// </summary>
    private List<GameObject> costPanels = new List<GameObject>();

    /// <summary>
    /// Row containers that hold the cost panels. PopulatePanel clears them before building new
    /// rows, so rows do not pile up over repeated calls.
    /// </summary>
    private List<GameObject> containerPanels = new List<GameObject>();

    /// <summary>
    /// structure, unit and queue are assigned only in PopulatePanel. queue is the city's production
    /// queue named by the structure.
    /// </summary>
    private Structure structure;

    private Unit unit;

    private ProductionQueue queue;

    /// <summary>
    /// SetupUnitBuilding sets this to true, and the start of every SetupPanel sets it to false.
    /// OnEnable reads it to restart the progress coroutine when the panel reopens while this unit
    /// is in production.
    /// </summary>
    private bool refreshProgressBar;

    public DiscardTrapsPanel discardTroopsPanel;

    /// <summary>
    /// Entry point that binds the panel to one structure and unit. The steps run in a fixed order:
    /// state first, then cost rows, labels, stats, listeners, and finally the layout chosen by
    /// SetupPanel.
    /// </summary>
    public void PopulatePanel(Structure structure, Unit unit)
    {
        this.structure = structure;
        this.unit = unit;
        City city = structure.City;
        // The queue is looked up from the structure's own city, while most later capacity checks
        // use Player.GetCurrentHome.
        queue = city.GetProductionQueue(structure.ProductionQueue);
        // Old cost panels are destroyed and old rows cleared before SetupCostPanel builds new
        // ones, so the panel shows only this unit's costs.
        ClearCosts();
        UnityUtils.ClearGameObjectList(containerPanels);
        SetupCostPanel();
        headerLabel.text = LanguageContext.GetScriptLanguageEntry("build_text") + " " + LanguageContext.GetServerLanguageEntry(unit.Name);
        unitIcon.sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unit.Subtype));
        unitTypeLabel.text = LanguageContext.GetScriptLanguageEntry(typeText) + "<color=#FFFFFF><b>" + LanguageContext.GetServerLanguageEntry(unit.UnitType.Name) + "</b></color>";
        HandleBonuses();
        HandleWeaknesses();
        SetupBonusesPanel();
        SetupStatsPanel();
        // The stats tab is selected every time the panel is populated, whichever tab was open
        // before.
        OnTabClick(isStatTab: true);
        // OnDisable removes each of these listeners, so every enable and populate cycle adds them
        // exactly once more.
        statTab.onClick.AddListener(OnStatTabClick);
        bonusTab.onClick.AddListener(OnBonusTabClick);
        instantTrainButton.onClick.AddListener(OnInstantTrainClick);
        standardTrainButton.onClick.AddListener(OnStandardTrainClick);
        largeTroopStatsHelpButton.onClick.AddListener(OnHelpButtonClick);
        smallTroopStatsHelpButton.onClick.AddListener(OnHelpButtonClick);
        // SetupPanel must come after SetupCostPanel because the available layout reaches
        // OnSliderValueChange, which walks costPanels.
        SetupPanel();
        // The discard button is shown only for units whose speed is zero. Units with any other
        // speed get no discard option here.
        if (unit.GetSpeed() != 0)
        {
            trashDefensesButton.gameObject.SetActive(value: false);
        }
        else
        {
            trashDefensesButton.gameObject.SetActive(value: true);
        }
    }

    /// <summary>
    /// Checks the layouts in order of priority. An event unit wins over locked requirements, which
    /// win over queue state. The housed-count label is written first, so the locked or
    /// facility-in-use texts written later replace it.
    /// </summary>
    private void SetupPanel()
    {
        refreshProgressBar = false;
        UpdateHousedUnitsLabel();
        if (IsEventUnit())
        {
            SetupEventUnit();
        }
        else if (!IsUnitTrainable())
        {
            SetupUnitUnavailable();
        }
        else if (queue.IsEmpty())
        {
            SetupUnitAvailable();
        }
        else
        {
            // Only this unit's subtype is counted. A queue holding 30 of this unit gives
            // SetupUnitBuilding, and a queue holding only other subtypes gives 0 and leads to
            // SetupOtherUnitBuilding.
            long unitCount = queue.CalculateUnitCount(unit.Subtype);
            if (unitCount > 0)
            {
                SetupUnitBuilding();
            }
            else
            {
                SetupOtherUnitBuilding();
            }
        }
    }

    private void SetupBonusesPanel()
    {
    }

    /// <summary>
    /// Exactly one graph panel is active: the defense graph for defense units, the unit graph for
    /// everything else.
    /// </summary>
    private void SetupStatsPanel()
    {
        if (unit.IsDefenseUnit())
        {
            defenseGraphPanel.gameObject.SetActive(value: true);
            unitGraphPanel.gameObject.SetActive(value: false);
            defenseGraphPanel.SetUnit(unit);
        }
        else
        {
            defenseGraphPanel.gameObject.SetActive(value: false);
            unitGraphPanel.gameObject.SetActive(value: true);
            unitGraphPanel.SetUnit(unit);
        }
    }

    /// <summary>
    /// Uses a named weakness group when one exists. Otherwise it uses the first weakness entry of
    /// the unit type, so a type without a group needs at least one weakness entry or the [0] index
    /// throws.
    /// </summary>
    private void HandleWeaknesses()
    {
        UnitTypeGroup weaknessUnitTypeGroup = EnumUtils.GetWeaknessUnitTypeGroup(unit.UnitType.Subtype);
        if (weaknessUnitTypeGroup != null)
        {
            // Group names are resolved with script language entries, while mold names below are
            // resolved with server language entries.
            unitWeaknessLabel.text = LanguageContext.GetScriptLanguageEntry(weakVsText) + "<color=#FFFFFF><b>" + LanguageContext.GetScriptLanguageEntry(weaknessUnitTypeGroup.Name) + "</b></color>";
            return;
        }
        UnitTypeMold mold = MoldManager.Get().GetMold<UnitTypeMold>("unit_type", unit.UnitType.weakness[0].TargetSubtype);
        unitWeaknessLabel.text = LanguageContext.GetScriptLanguageEntry(weakVsText) + "<color=#FFFFFF><b>" + LanguageContext.GetServerLanguageEntry(mold.name) + "</b></color>";
    }

    /// <summary>
    /// Same pattern as HandleWeaknesses, using the bonus group or else the first bonus entry of the
    /// unit type for the strong-against label.
    /// </summary>
    private void HandleBonuses()
    {
        UnitTypeGroup bonusUnitTypeGroup = EnumUtils.GetBonusUnitTypeGroup(unit.UnitType.Subtype);
        if (bonusUnitTypeGroup != null)
        {
            unitStrengthLabel.text = LanguageContext.GetScriptLanguageEntry(strongVsText) + "<color=#FFFFFF><b>" + LanguageContext.GetScriptLanguageEntry(bonusUnitTypeGroup.Name) + "</b></color>";
            return;
        }
        UnitTypeMold mold = MoldManager.Get().GetMold<UnitTypeMold>("unit_type", unit.UnitType.bonus[0].TargetSubtype);
        unitStrengthLabel.text = LanguageContext.GetScriptLanguageEntry(strongVsText) + "<color=#FFFFFF><b>" + LanguageContext.GetServerLanguageEntry(mold.name) + "</b></color>";
    }

    /// <summary>
    /// A unit counts as an event unit when its unit type is in either the specialized infantry
    /// group or the specialized vehicles group.
    /// </summary>
    private bool IsEventUnit()
    {
        return UnitTypeGroup.SpecializedInfantry.IsUnitTypeInGroup(unit.UnitType.Subtype) || UnitTypeGroup.SpecializedVehicles.IsUnitTypeInGroup(unit.UnitType.Subtype);
    }

    /// <summary>
    /// Checks the unit's requirements against the current home and stops at the first unmet one. As
    /// a side effect, it replaces unitCountLabel with the locked text before returning false.
    /// </summary>
    private bool IsUnitTrainable()
    {
        List<Requirement> requirements = unit.requirements;
        City currentHome = Player.GetCurrentHome();
        for (int i = 0; i < requirements.Count; i++)
        {
            Requirement requirement = requirements[i];
            if (!requirement.CheckRequirementMet(currentHome))
            {
                string lockedReason = GetLockedReason(requirement);
                unitCountLabel.text = "<color=#EB4E1D>" + lockedReason + "</color>";
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the unitLocked entry whatever the requirement's kind.
    /// </summary>
    private string GetLockedReason(Requirement requirement)
    {
        return LanguageContext.GetScriptLanguageEntry(unitLocked);
    }

    /// <summary>
    /// Layout while this unit is in the queue. The buttons are hidden, and the slider becomes a
    /// read-only gauge of queued units against capacity. Setting refreshProgressBar lets OnEnable
    /// start the timer coroutine.
    /// </summary>
    private void SetupUnitBuilding()
    {
        ToggleRequirementsPanel(show: false);
        City currentHome = Player.GetCurrentHome();
        padlock.SetActive(value: false);
        eventUnitDescription.gameObject.SetActive(value: false);
        instantTrainButton.gameObject.SetActive(value: false);
        standardTrainButton.gameObject.SetActive(value: false);
        refreshProgressBar = true;
        long productionCapacity = currentHome.CalculateProductionCapacity(queue);
        long unitCount = queue.CalculateUnitCount(unit.Subtype);
        // Static capacity is applied before the ratio. For example, with 30 queued and an adjusted
        // capacity of 120, the slider shows 0.25 and the label reads 30/120. A capacity of 0 gives
        // 0 instead of dividing by zero.
        productionCapacity = AdjustCapacityForStaticCapacity(productionCapacity);
        trainingSlider.value = productionCapacity > 0 ? (float)unitCount / productionCapacity : 0f;
        trainingSliderLabel.text = TextUtils.DisplayShortenedValue(unitCount) + "/" + TextUtils.DisplayShortenedValue(productionCapacity);
        trainingTimeCounter.gameObject.SetActive(value: true);
        // The remaining time covers the whole queue, not only this unit's share.
        trainingTimeCounter.text = LanguageContext.GetScriptLanguageEntry(building) + "\n<b><color=#9AD5FE>" + BelsaNex.ClientUnity.Data.Utils.TimeUtils.GetTimeDurationTextLargeNumbers(queue.GetRemainingProductionTime()) + "</color></b> " + LanguageContext.GetScriptLanguageEntry(remainingLabel);
    }

    /// <summary>
    /// Starts from the available layout so that cost rows, labels and listeners exist, then locks
    /// it. The padlock, facility-in-use text, zero slider and inactive buttons all override what
    /// SetupUnitAvailable set.
    /// </summary>
    private void SetupOtherUnitBuilding()
    {
        SetupUnitAvailable();
        padlock.SetActive(value: true);
        unitCountLabel.text = "<color=#EB4E1D>" + LanguageContext.GetScriptLanguageEntry(facilityInUse) + "</color>";
        // The progress value is taken once here from the queue. It is not refreshed, because
        // refreshProgressBar stays false in this layout.
        productionProgressBar.value = queue.GetCompletedProductionScalar();
        trainingSlider.value = 0f;
        trainingSlider.interactable = false;
        // Both buttons are deactivated after SetupUnitAvailable, so any activation it made through
        // OnSliderValueChange is undone.
        ButtonActivationToggle(active: false, instant: true);
        ButtonActivationToggle(active: false, instant: false);
        trainingTimeCounter.gameObject.SetActive(value: true);
        // Shows the time for a single unit from BuildCost, since no quantity can be chosen while
        // the facility is busy.
        trainingTimeCounter.text = "<size=40><color=#9AD5FE><b>" + BelsaNex.ClientUnity.Data.Utils.TimeUtils.GetTimeDurationText(unit.BuildCost) + "</b></color></size> " + LanguageContext.GetScriptLanguageEntry(toTrainPerUnitLabel);
        trainingSliderLabel.text = "<color=#99A6BF>" + LanguageContext.GetScriptLanguageEntry(unitLocked) + "</color>";
        trainingSlider.onValueChanged.AddListener(delegate (float value)
        {
            OnSliderValueChange(value);
        });
    }

    /// <summary>
    /// Event units cannot be ordered here. The slider, timers, costs and progress views are hidden,
    /// the description and padlock are shown, and both buttons stay visible but inactive.
    /// </summary>
    private void SetupEventUnit()
    {
        eventUnitDescription.gameObject.SetActive(value: true);
        padlock.SetActive(value: true);
        ButtonActivationToggle(active: false, instant: true);
        ButtonActivationToggle(active: false, instant: false);
        ToggleRequirementsPanel(show: false);
        trainingSliderLabel.gameObject.SetActive(value: false);
        trainingSlider.gameObject.SetActive(value: false);
        trainingTimeCounter.gameObject.SetActive(value: false);
        // Destroys the cost panels, so OnSliderValueChange finds no panels to update if it runs
        // later without a new PopulatePanel.
        ClearCosts();
        productionProgressBar.gameObject.SetActive(value: false);
        productionIndicator.SetActive(value: false);
    }

    /// <summary>
    /// Layout for a unit with unmet requirements. The slider area is swapped for the requirement
    /// panels, both buttons are disabled, and the time for a single unit is shown.
    /// </summary>
    private void SetupUnitUnavailable()
    {
        eventUnitDescription.gameObject.SetActive(value: false);
        trainingSlider.value = 0f;
        padlock.SetActive(value: true);
        UnitSliderToggle(active: false);
        ButtonActivationToggle(active: false, instant: true);
        ButtonActivationToggle(active: false, instant: false);
        PopulateRequirements();
        ToggleRequirementsPanel(show: true);
        trainingTimeCounter.gameObject.SetActive(value: true);
        // Wall structures use the per-defense wording. Every other structure type uses the
        // per-unit training wording.
        if (EnumUtils.GetStructureType(structure.Subtype) == StructureType.Wall)
        {
            trainingTimeCounter.text = string.Format(LanguageContext.GetScriptLanguageEntry(buildingTimePerDefense), "<size=40><color=#9AD5FE><b>" + BelsaNex.ClientUnity.Data.Utils.TimeUtils.GetTimeDurationText(unit.BuildCost) + "</b></color></size>");
        }
        else
        {
            trainingTimeCounter.text = string.Format(LanguageContext.GetScriptLanguageEntry(trainingTimePerUnit), "<size=40><color=#9AD5FE><b>" + BelsaNex.ClientUnity.Data.Utils.TimeUtils.GetTimeDurationText(unit.BuildCost) + "</b></color></size>");
        }
        productionProgressBar.gameObject.SetActive(value: false);
        productionIndicator.SetActive(value: false);
    }

    /// <summary>
    /// The slider with its label and the requirement panel are mutually exclusive: show=true hides
    /// the slider pair, and false hides the requirements.
    /// </summary>
    private void ToggleRequirementsPanel(bool show)
    {
        trainingSlider.gameObject.SetActive(!show);
        trainingSliderLabel.gameObject.SetActive(!show);
        requirementPanel.SetActive(show);
    }

    /// <summary>
    /// Each matching requirement is written into the single panel for its subtype. With two
    /// structure requirements, the later one replaces the earlier, and subtypes other than
    /// structure and research are not shown.
    /// </summary>
    private void PopulateRequirements()
    {
        List<Requirement> requirements = unit.requirements;
        City currentHome = Player.GetCurrentHome();
        foreach (Requirement requirement in requirements)
        {
            if (requirement.Subtype.Equals("structure"))
            {
                buildingRequirement.SetRequirement(requirement, currentHome);
            }
            else if (requirement.Subtype.Equals("research"))
            {
                researchRequirement.SetRequirement(requirement, currentHome);
            }
        }
    }

    /// <summary>
    /// Default orderable layout. The slider starts full, so the first view prices the largest
    /// quantity that the capacity and static limit allow.
    /// </summary>
    private void SetupUnitAvailable()
    {
        eventUnitDescription.gameObject.SetActive(value: false);
        ToggleRequirementsPanel(show: false);
        padlock.SetActive(value: false);
        UnitSliderToggle(active: true);
        ButtonActivationToggle(active: true, instant: true);
        ButtonActivationToggle(active: true, instant: false);
        City currentHome = Player.GetCurrentHome();
        long productionCapacity = currentHome.CalculateProductionCapacity(queue);
        productionCapacity = AdjustCapacityForStaticCapacity(productionCapacity);
        // The quantity is passed to OnSliderValueChange as its value. There,
        // GetProductionFromSlider multiplies it by the capacity and clamps to the capacity, so any
        // quantity of 1 or more prices a full order.
        long productionFromSlider = GetProductionFromSlider(1f, productionCapacity);
        trainingSlider.value = 1f;
        OnSliderValueChange(productionFromSlider);
        trainingSlider.onValueChanged.AddListener(delegate (float value)
        {
            OnSliderValueChange(value);
        });
        productionProgressBar.gameObject.SetActive(value: false);
        productionIndicator.SetActive(value: false);
    }

    /// <summary>
    /// Affects only interactability. Visibility is controlled separately through the slider's
    /// GameObject.
    /// </summary>
    private void UnitSliderToggle(bool active)
    {
        trainingSlider.interactable = active;
    }

    /// <summary>
    /// Always makes the chosen button visible, then sets interactability, sprite, label colour and
    /// text. Wall and Factory use build wording and other structures use train wording. Only the
    /// active instant button shows a premium price and currency icon.
    /// </summary>
    private void ButtonActivationToggle(bool active, bool instant)
    {
        Button button;
        if (instant)
        {
            button = instantTrainButton;
        }
        else
        {
            button = standardTrainButton;
        }
        button.gameObject.SetActive(value: true);
        button.interactable = active;
        if (active)
        {
            button.GetComponent<Image>().sprite = activeButtonSprite;
            if (instant)
            {
                instantTrainButtonLabel.color = Color.white;
                City currentHome = Player.GetCurrentHome();
                long productionCapacity = currentHome.CalculateProductionCapacity(queue);
                productionCapacity = AdjustCapacityForStaticCapacity(productionCapacity);
                // Recomputes the quantity from the current slider value, so the price shown
                // matches what OnInstantTrainClick would order.
                long productionFromSlider = GetProductionFromSlider(trainingSlider.value, productionCapacity);
                StructureType structureType = EnumUtils.GetStructureType(structure.Subtype);
                if (structureType == StructureType.Wall || structureType == StructureType.Factory)
                {
                    instantTrainButtonLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry(instantBuildWithCost), GetInstantUpgradeCost(productionFromSlider));
                }
                else
                {
                    instantTrainButtonLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry(instantTrainWithCost), GetInstantUpgradeCost(productionFromSlider));
                }
                instantTrainButtonCurrencyIcon.SetActive(value: true);
            }
            else
            {
                standardTrainButtonLabel.color = Color.white;
                StructureType structureType = EnumUtils.GetStructureType(structure.Subtype);
                if (structureType == StructureType.Wall || structureType == StructureType.Factory)
                {
                    standardTrainButtonLabel.text = LanguageContext.GetScriptLanguageEntry(build);
                }
                else
                {
                    standardTrainButtonLabel.text = LanguageContext.GetScriptLanguageEntry(train);
                }
            }
            return;
        }
        // Inactive buttons show their plain label without a cost, and the instant button also
        // loses its currency icon.
        button.GetComponent<Image>().sprite = inactiveButtonSprite;
        if (instant)
        {
            instantTrainButtonLabel.color = TextUtils.inactiveColor;
            instantTrainButtonCurrencyIcon.SetActive(value: false);
            StructureType structureType = EnumUtils.GetStructureType(structure.Subtype);
            if (structureType == StructureType.Wall || structureType == StructureType.Factory)
            {
                instantTrainButtonLabel.text = LanguageContext.GetScriptLanguageEntry(instantBuild);
            }
            else
            {
                instantTrainButtonLabel.text = LanguageContext.GetScriptLanguageEntry(instantTrain);
            }
        }
        else
        {
            standardTrainButtonLabel.color = TextUtils.inactiveColor;
            StructureType structureType = EnumUtils.GetStructureType(structure.Subtype);
            if (structureType == StructureType.Wall || structureType == StructureType.Factory)
            {
                standardTrainButtonLabel.text = LanguageContext.GetScriptLanguageEntry(build);
            }
            else
            {
                standardTrainButtonLabel.text = LanguageContext.GetScriptLanguageEntry(train);
            }
        }
    }

    /// <summary>
    /// Price of an instant order. It adds the premium-currency part of the unit's production costs
    /// for the quantity to the premium price of its production time for that quantity.
    /// </summary>
    private long GetInstantUpgradeCost(long quantity)
    {
        List<Cost> productionCosts = unit.GetProductionCosts(false, quantity);
        long premiumCost = UpgradeUtils.GetPremiumCurrencyCosts(productionCosts);
        premiumCost += CostUtils.GetTimeCost(Unit.CalculateProductionTimeSeconds(unit.UnitType, unit.BuildCost, true, quantity, false), true);
        return premiumCost;
    }

    /// <summary>
    /// Destroys each panel, then empties the list so no later loop reaches a destroyed object.
    /// </summary>
    private void ClearCosts()
    {
        for (int i = 0; i < costPanels.Count; i++)
        {
            UnityEngine.Object.Destroy(costPanels[i]);
        }
        costPanels.Clear();
    }

    /// <summary>
    /// Picks the help variant from the queue type: Defense queues get the defense help, Hospital
    /// queues get all, and any other queue gets the unit help.
    /// </summary>
    private void OnHelpButtonClick()
    {
        ProductionQueueType productionQueueType = EnumUtils.GetProductionQueueType(queue.Subtype);
        if (productionQueueType == ProductionQueueType.Defense)
        {
            troopStatsHelpPanel.Init(TroopStatsHelpPanel.StatsPanelType.Defenses);
        }
        else if (productionQueueType == ProductionQueueType.Hospital)
        {
            troopStatsHelpPanel.Init(TroopStatsHelpPanel.StatsPanelType.All);
        }
        else
        {
            troopStatsHelpPanel.Init(TroopStatsHelpPanel.StatsPanelType.Units);
        }
        ActivityManager.Show(troopStatsHelpPanel);
    }

    private void OnStatTabClick()
    {
        OnTabClick(isStatTab: true);
    }

    private void OnBonusTabClick()
    {
        OnTabClick(isStatTab: false);
    }

    /// <summary>
    /// The bonuses panel is repopulated from the unit mold each time the bonus tab is chosen.
    /// Choosing the stats tab only toggles visibility.
    /// </summary>
    private void OnTabClick(bool isStatTab)
    {
        if (!isStatTab)
        {
            bonusesPanel.GetComponent<TroopBuildingBonusesPanel>().Populate(MoldManager.Get().GetMold<UnitMold>("unit", unit.Subtype));
        }
        statsPanel.SetActive(isStatTab);
        bonusesPanel.SetActive(!isStatTab);
    }

    /// <summary>
    /// Turns a slider fraction into an order size of at least 1 and at most the capacity. With
    /// capacity 120: 0.25 gives 30, 0.33 gives 39 (39.6 truncated), and 0 gives 1. A capacity of 0
    /// also returns 1, so callers must check zero capacity themselves, as OnSliderValueChange does.
    /// </summary>
    private long GetProductionFromSlider(float value, long productionCapacity)
    {
        // A long times a float is computed in float, so very large capacities can round. The upper
        // clamp keeps a rounded-up product within capacity.
        long quantity = (long)(productionCapacity * value);
        if (quantity <= 0)
        {
            quantity = 1L;
        }
        else if (quantity > productionCapacity)
        {
            quantity = productionCapacity;
        }
        return quantity;
    }

    /// <summary>
    /// Uses the same capacity, static cap and slider conversion as the displayed price, so the
    /// order matches the label.
    /// </summary>
    private void OnInstantTrainClick()
    {
        City currentHome = Player.GetCurrentHome();
        long productionCapacity = currentHome.CalculateProductionCapacity(queue);
        productionCapacity = AdjustCapacityForStaticCapacity(productionCapacity);
        long quantity = GetProductionFromSlider(trainingSlider.value, productionCapacity);
        ProduceUnitTask produceUnitTask = new ProduceUnitTask(structure, unit.Subtype, quantity, instant: true);
        // Feedback follows only when the task reports success. A failed execute leaves the panel
        // unchanged.
        if (produceUnitTask.Execute())
        {
            string toastTitle = string.Empty;
            string toastMessage = string.Empty;
            StructureType structureType = EnumUtils.GetStructureType(structure.Subtype);
            if (structureType == StructureType.Wall)
            {
                toastTitle = LanguageContext.GetScriptLanguageEntry(defensesCompleteTitle);
                toastMessage = string.Format(LanguageContext.GetScriptLanguageEntry(buildingCompleteInfo), CostUtils.LargeValueFormat(quantity), LanguageContext.GetServerLanguageEntry(unit.Name));
            }
            else if (structureType == StructureType.Factory)
            {
                toastTitle = LanguageContext.GetScriptLanguageEntry(vehiclesCompleteTitle);
                toastMessage = string.Format(LanguageContext.GetScriptLanguageEntry(buildingCompleteInfo), CostUtils.LargeValueFormat(quantity), LanguageContext.GetServerLanguageEntry(unit.Name));
            }
            else
            {
                toastTitle = LanguageContext.GetScriptLanguageEntry(trainingCompleteTitle);
                toastMessage = string.Format(LanguageContext.GetScriptLanguageEntry(trainingCompleteInfo), CostUtils.LargeValueFormat(quantity), LanguageContext.GetServerLanguageEntry(unit.Name));
            }
            // The success toast is skipped while a tutorial is in progress, but the tutorial click
            // event below still fires.
            if (!UIController.GetUIController().tutorialController.IsTutorialInProgress())
            {
                GenericToastPanel.ShowToast(toastTitle, toastMessage, ToastStyle.Success);
            }
            // Capacity drops after instant units are added, so the labels, costs and button states
            // are recomputed for the same slider position.
            OnSliderValueChange(trainingSlider.value);
            PlayerEvents.FireTutorialEvent(new TutorialEventClickArgs(instantTrainButton));
        }
    }

    /// <summary>
    /// Queues a timed order of the slider quantity. On success it switches to progress mode and
    /// returns to the previous activity.
    /// </summary>
    private void OnStandardTrainClick()
    {
        City currentHome = Player.GetCurrentHome();
        long productionCapacity = currentHome.CalculateProductionCapacity(queue);
        productionCapacity = AdjustCapacityForStaticCapacity(productionCapacity);
        long quantity = GetProductionFromSlider(trainingSlider.value, productionCapacity);
        ProduceUnitTask produceUnitTask = new ProduceUnitTask(structure, unit.Subtype, quantity, instant: false);
        if (produceUnitTask.Execute())
        {
            // The buttons are hidden and the slider locked until UpdateProgressBar sees the queue
            // empty and restores them.
            productionProgressBar.gameObject.SetActive(value: true);
            instantTrainButton.gameObject.SetActive(value: false);
            standardTrainButton.gameObject.SetActive(value: false);
            StartCoroutine(UpdateProgressBar());
            productionIndicator.SetActive(value: true);
            trainingSlider.interactable = false;
            UIController uIController = UIController.GetUIController();
            uIController.mainHudPanel.productionPanel.FlagForRebuild();
            PlayerEvents.FireTutorialEvent(new TutorialEventClickArgs(standardTrainButton));
            // ActivityManager.Back runs last, after the coroutine start and HUD flag, so the order
            // is placed and the HUD notified before navigating away.
            ActivityManager.Back();
        }
    }

    /// <summary>
    /// Polls every half second while the queue has work, updating the bar and the remaining-time
    /// text. When the queue empties, it restores the orderable controls and tells the HUD
    /// production panel to rebuild and recount units.
    /// </summary>
    private IEnumerator UpdateProgressBar()
    {
        StructureType structureType = EnumUtils.GetStructureType(structure.Subtype);
        // The structure type is read once before the loop, and the loop ends only when
        // queue.IsEmpty becomes true.
        while (!queue.IsEmpty())
        {
            long timeRemaining = queue.GetTimer().GetTimeRemaining();
            long duration = queue.GetTimer().GetDuration();
            float value = UnityUtils.UpdateProgressSlider(duration, timeRemaining);
            productionProgressBar.value = value;
            if (structureType == StructureType.Wall || structureType == StructureType.Factory)
            {
                trainingTimeCounter.text = string.Format(LanguageContext.GetScriptLanguageEntry(buildTimeRemaining), "<b><color=#9AD5FE>" + BelsaNex.ClientUnity.Data.Utils.TimeUtils.GetTimeDurationTextLargeNumbers(queue.GetRemainingProductionTime()) + "</color></b>");
            }
            else
            {
                trainingTimeCounter.text = string.Format(LanguageContext.GetScriptLanguageEntry(trainingTimeRemaining), "<b><color=#9AD5FE>" + BelsaNex.ClientUnity.Data.Utils.TimeUtils.GetTimeDurationTextLargeNumbers(queue.GetRemainingProductionTime()) + "</color></b>");
            }
            yield return UnityUtils.WaitHalfSecond;
        }
        // Both buttons are reactivated without checking cost or capacity. A later slider change
        // re-evaluates them through OnSliderValueChange.
        ButtonActivationToggle(active: true, instant: true);
        ButtonActivationToggle(active: true, instant: false);
        instantTrainButton.gameObject.SetActive(value: true);
        standardTrainButton.gameObject.SetActive(value: true);
        productionProgressBar.gameObject.SetActive(value: false);
        productionIndicator.SetActive(value: false);
        trainingSlider.interactable = true;
        // Re-attaches the slider handler because the training layouts leave the slider locked.
        // OnDisable clears every slider listener at once.
        trainingSlider.onValueChanged.AddListener(delegate (float value)
        {
            OnSliderValueChange(value);
        });
        // Shows the total time for the current slider quantity, the same value OnSliderValueChange
        // would show.
        long totalTimeToTrain = GetTotalTimeToTrain();
        trainingTimeCounter.gameObject.SetActive(value: true);
        if (structureType == StructureType.Wall || structureType == StructureType.Factory)
        {
            trainingTimeCounter.text = string.Format(LanguageContext.GetScriptLanguageEntry(buildingTime), BelsaNex.ClientUnity.Data.Utils.TimeUtils.GetTimeDurationText(totalTimeToTrain));
        }
        else
        {
            trainingTimeCounter.text = string.Format(LanguageContext.GetScriptLanguageEntry(trainingTime), BelsaNex.ClientUnity.Data.Utils.TimeUtils.GetTimeDurationText(totalTimeToTrain));
        }
        UIController uiController = UIController.GetUIController();
        uiController.mainHudPanel.productionPanel.FlagForRebuild();
        uiController.mainHudPanel.productionPanel.UpdateTotalUnits();
    }

    /// <summary>
    /// Timed-order duration for the slider quantity. It uses the same capacity path as the buttons
    /// and passes the queue's hospital flag, unlike the instant price.
    /// </summary>
    private long GetTotalTimeToTrain()
    {
        City currentHome = Player.GetCurrentHome();
        long productionCapacity = currentHome.CalculateProductionCapacity(queue);
        productionCapacity = AdjustCapacityForStaticCapacity(productionCapacity);
        long quantity = GetProductionFromSlider(trainingSlider.value, productionCapacity);
        return Unit.CalculateProductionTimeSeconds(unit.UnitType, unit.BuildCost, false, quantity, queue.IsHospital());
    }

    /// <summary>
    /// Central refresh for a slider value. It recomputes quantity, price, time, cost panels and
    /// both buttons' availability.
    /// </summary>
    private void OnSliderValueChange(float value)
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        City home = currentPlayer.GetHome();
        long productionCapacity = home.CalculateProductionCapacity(queue);
        productionCapacity = AdjustCapacityForStaticCapacity(productionCapacity);
        long productionFromSlider = GetProductionFromSlider(value, productionCapacity);
        // Zero free capacity locks the slider at 0, disables both buttons and shows the
        // at-capacity and maximum-built texts, skipping all cost work.
        if (productionCapacity == 0)
        {
            trainingSlider.value = 0f;
            trainingSlider.interactable = false;
            ButtonActivationToggle(active: false, instant: true);
            ButtonActivationToggle(active: false, instant: false);
            trainingSliderLabel.text = "<color=#C3CEE6FF>" + LanguageContext.GetScriptLanguageEntry(atCapacity) + "</color>";
            trainingTimeCounter.text = "<size=40><color=#EB4E1DFF>" + LanguageContext.GetScriptLanguageEntry(maximumDefensesBuilt) + "</color></size>";
            return;
        }
        if (!trainingTimeCounter.gameObject.activeSelf)
        {
            trainingTimeCounter.gameObject.SetActive(value: true);
        }
        trainingSliderLabel.text = TextUtils.DisplayShortenedValue(productionFromSlider) + "/" + TextUtils.DisplayShortenedValue(productionCapacity);
        // The price shown is computed from the clamped quantity, so a slider at 0 still prices one
        // unit.
        long instantUpgradeCost = GetInstantUpgradeCost(productionFromSlider);
        StructureType structureType = EnumUtils.GetStructureType(structure.Subtype);
        if (structureType == StructureType.Wall || structureType == StructureType.Factory)
        {
            // When the instant button ends up active below, ButtonActivationToggle writes the same
            // priced text again. When it ends up inactive, that call replaces this text with the
            // plain label.
            instantTrainButtonLabel.text = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(instantBuildWithCost), instantUpgradeCost);
        }
        else
        {
            instantTrainButtonLabel.text = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(instantTrainWithCost), instantUpgradeCost);
        }
        long totalTimeToTrain = GetTotalTimeToTrain();
        trainingTimeCounter.gameObject.SetActive(value: true);
        if (structureType == StructureType.Wall || structureType == StructureType.Factory)
        {
            trainingTimeCounter.text = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(buildingTime), BelsaNex.ClientUnity.Data.Utils.TimeUtils.GetTimeDurationText(totalTimeToTrain));
        }
        else
        {
            trainingTimeCounter.text = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(trainingTime), BelsaNex.ClientUnity.Data.Utils.TimeUtils.GetTimeDurationText(totalTimeToTrain));
        }
        // Each existing cost panel is matched to this quantity's production cost of its currency.
        // Currencies absent for this quantity show 0 and never block the order.
        bool hasUnaffordableCost = false;
        List<Cost> productionCosts = unit.GetProductionCosts(false, productionFromSlider);
        for (int i = 0; i < costPanels.Count; i++)
        {
            CurrencyRequirementPanel currencyPanel = costPanels[i].GetComponent<CurrencyRequirementPanel>();
            string currencySubtype = currencyPanel.GetCurrencySubtype();
            Cost cost = productionCosts.GetCostTargetSubtype("currency", currencySubtype);
            if (cost == null)
            {
                currencyPanel.SetValue(0L);
            }
            else
            {
                currencyPanel.SetCost(cost);
            }
            // Any single unmet currency cost is enough to disable the standard button.
            if (cost != null && !cost.CheckCostMet(currentPlayer))
            {
                hasUnaffordableCost = true;
            }
        }
        if (hasUnaffordableCost)
        {
            ButtonActivationToggle(active: false, instant: false);
        }
        else
        {
            ButtonActivationToggle(active: true, instant: false);
        }
        // The instant button depends only on the premium balance covering the full instant price.
        // For example, a balance of 50 against a price of 60 disables it.
        long premiumBalance = currentPlayer.CurrencySet.Quantity(Currency.PremiumCurrency);
        if (premiumBalance < instantUpgradeCost)
        {
            ButtonActivationToggle(active: false, instant: true);
        }
        else
        {
            ButtonActivationToggle(active: true, instant: true);
        }
    }

    /// <summary>
    /// Caps the capacity at the free slots of the structure level's static capacity, when that
    /// capacity is positive. With a static capacity of 50 and 35 units already in this queue, an
    /// incoming 40 becomes 15, while an incoming 10 stays 10.
    /// </summary>
    private long AdjustCapacityForStaticCapacity(long capacity)
    {
        StructureLevel structureLevel = (StructureLevel)structure.GetLevelAt(structure.Level);
        if (structureLevel.StaticUnitCapacity <= 0)
        {
            return capacity;
        }
        City currentHome = Player.GetCurrentHome();
        long unitCountByQueue = currentHome.GetUnitCountByQueue(structure.ProductionQueue);
        long freeCapacity = structureLevel.StaticUnitCapacity - unitCountByQueue;
        if (freeCapacity < 0)
        {
            // More units than the static capacity allows gives 0 after logging, which
            // OnSliderValueChange shows as at capacity.
            LogUtils.LogError("MORE UNITS THAN ALLOWED INSIDE " + structure.Name);
            return 0L;
        }
        if (freeCapacity < capacity)
        {
            capacity = freeCapacity;
        }
        return capacity;
    }

    /// <summary>
    /// Writes the count of this unit in the home city plus the count in its bunkers, large-number
    /// formatted, before the housed label.
    /// </summary>
    public void UpdateHousedUnitsLabel()
    {
        City home = Player.GetCurrentPlayer().GetHome();
        long unitCountByUnit = home.GetUnitCountByUnit(unit.Subtype);
        long bunkerUnitCountByUnit = home.GetBunkerUnitCountByUnit(unit.Subtype);
        long housedUnitCount = unitCountByUnit + bunkerUnitCountByUnit;
        unitCountLabel.text = TextUtils.AddColorTags("<b><size=60>" + CostUtils.LargeValueFormat(housedUnitCount) + "</size></b> ", TextUtils.highlightedHex) + LanguageContext.GetScriptLanguageEntry(housedLabel);
    }

    /// <summary>
    /// Builds one cost panel per currency cost with a positive quantity inside a first row
    /// container. Non-currency costs and zero quantities are skipped, and a null cost list creates
    /// no row at all.
    /// </summary>
    private void SetupCostPanel()
    {
        List<Cost> costs = unit.costs;
        if (costs == null)
        {
            return;
        }
        GameObject containerPanel = UnityUtils.Instantiate2D(currencyCostContainer, currencyRequirementPanel.gameObject);
        containerPanels.Add(containerPanel);
        for (int i = 0; i < costs.Count; i++)
        {
            Cost cost = costs[i];
            if (!cost.Subtype.Equals("currency") || cost.Quantity <= 0)
            {
                continue;
            }
            GameObject costPanel = UnityEngine.Object.Instantiate(currencyCostComponent);
            costPanel.transform.SetParent(containerPanel.transform);
            costPanel.transform.localScale = Vector3.one;
            costPanels.Add(costPanel);
            CurrencyRequirementPanel currencyPanel = costPanel.GetComponent<CurrencyRequirementPanel>();
            currencyPanel.SetCost(cost);
        }
        // Panels are created in the first row, and ArrangeCostPanels then moves overflowing ones
        // into new rows.
        ArrangeCostPanels();
    }

    /// <summary>
    /// Sums each panel's width plus its parent's layout spacing. For example, panels of 200 with
    /// spacing 20 add 220 each: after three the row holds 660, the fourth makes 880, which passes
    /// 740, so it moves to a new row and the running width restarts at 220.
    /// </summary>
    private void ArrangeCostPanels()
    {
        float rowWidth = 0f;
        GameObject panel = null;
        foreach (GameObject costPanel in costPanels)
        {
            // After the first break, each later panel is moved into the newest row before its
            // spacing is read, so spacing comes from that row's layout group.
            if (panel != null)
            {
                costPanel.transform.SetParent(panel.transform);
            }
            float spacing = costPanel.transform.parent.GetComponent<HorizontalLayoutGroup>().spacing;
            float panelWidth = spacing + costPanel.GetComponent<RectTransform>().rect.width;
            rowWidth += panelWidth;
            if (rowWidth > currencyRequirementPanelWidth)
            {
                panel = AddNewCostLine(costPanel);
                rowWidth = panelWidth;
            }
        }
    }

    /// <summary>
    /// Creates a row container under the requirement panel and moves the given panel into it. The
    /// row is tracked so the next PopulatePanel clears it.
    /// </summary>
    private GameObject AddNewCostLine(GameObject panel)
    {
        GameObject containerPanel = UnityUtils.Instantiate2D(currencyCostContainer, currencyRequirementPanel.gameObject);
        panel.transform.SetParent(containerPanel.transform);
        containerPanels.Add(containerPanel);
        return containerPanel;
    }

    public void OnCloseButton()
    {
        ActivityManager.Close();
    }

    public void OnBackButton()
    {
        ActivityManager.Back();
    }

    /// <summary>
    /// Rebuilds the layout only for UnitsProduced events. The cast assumes every
    /// UnitProductionEvent carries ProductionQueueEventArgs.
    /// </summary>
    private void OnProductionEvent(object sender, System.EventArgs e)
    {
        ProductionQueueEventArgs productionQueueEventArgs = (ProductionQueueEventArgs)e;
        if (productionQueueEventArgs.eventType == ProductionEventType.UnitsProduced)
        {
            SetupPanel();
        }
    }

    public void OnTrashButtonClick()
    {
        discardTroopsPanel.Init(unit);
        ActivityManager.Show(discardTroopsPanel);
    }

    /// <summary>
    /// Resumes the progress coroutine when the last layout was the training one, then subscribes to
    /// production events, which OnDisable unsubscribes.
    /// </summary>
    public void OnEnable()
    {
        if (refreshProgressBar)
        {
            StartCoroutine(UpdateProgressBar());
        }
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.UnitProductionEvent += OnProductionEvent;
        }
        PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, isOpen: true));
    }

    /// <summary>
    /// Undoes the subscriptions from OnEnable and PopulatePanel. The slider's anonymous handlers
    /// cannot be removed one by one, so all slider listeners are removed together.
    /// </summary>
    public void OnDisable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.UnitProductionEvent -= OnProductionEvent;
        }
        statTab.onClick.RemoveListener(OnStatTabClick);
        bonusTab.onClick.RemoveListener(OnBonusTabClick);
        instantTrainButton.onClick.RemoveListener(OnInstantTrainClick);
        standardTrainButton.onClick.RemoveListener(OnStandardTrainClick);
        trainingSlider.onValueChanged.RemoveAllListeners();
        largeTroopStatsHelpButton.onClick.RemoveListener(OnHelpButtonClick);
        smallTroopStatsHelpButton.onClick.RemoveListener(OnHelpButtonClick);
        PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, isOpen: false));
    }

    /// <summary>
    /// Always reports that this window blocks input.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }

    /// <summary>
    /// Returns the main currency HUD and the premium currency HUD objects.
    /// </summary>
    public override GameObject[] GetMainHudBGOverlapObjects()
    {
        MainHUDPanel mainHudPanel = UIController.GetUIController().mainHudPanel;
        return new GameObject[2]
        {
            mainHudPanel.GetCurrentHUD().mainCurrencyHUDPanel.gameObject,
            mainHudPanel.premiumCurrencyHUDPanel.gameObject
        };
    }
}
