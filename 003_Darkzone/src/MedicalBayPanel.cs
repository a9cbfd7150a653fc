/*
 * Lists the injured units held by every medical bay in the current home city, lets the player
 * choose how many of each to heal, and starts healing through heal tasks on the bays. Init (on
 * every enable) and Refresh (after hospital UnitsProduced events, successful heals and help
 * requests) rebuild the merged unit cache, the injured count label and one scroll row per unit
 * type, then call UpdateQueuingElements. That method works out one of four states from whether the
 * hospital production queue is busy and whether any row has a non-zero input. It re-lays out the
 * panel only when the state changes, then refreshes the values that state shows, such as costs,
 * times and prices. productionQueue is set by Init and must exist before any other method runs.
 * While the progress slider is shown, RefreshProgressSlider repeats once per second.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

using MeltaTro.Data;

/// <summary>
/// Modal window: BlockInput always returns true, so input behind the panel is blocked while it is
/// shown.
/// </summary>
public class MedicalBayPanel : WindowPanel
{
    /// <summary>
    /// Each value pairs "queue busy" (Healing) or "queue empty" (NotHealing) with whether any row
    /// has units entered. NotInitialised is only the starting value of lastPanelState, so the first
    /// UpdateQueuingElements always applies a layout.
    /// </summary>
    enum PanelState
    {
        NotInitialised,
        Healing_NothingQueued,
        Healing_UnitsQueued,
        NotHealing_NothingQueued,
        NotHealing_UnitsQueued
    }

    public Text unitsInjuredValue;
    public Button clearQueueButton;
    public Button queueAllButton;
    public GameObject troopListObject;
    public Transform scrollView;
    public Text injuredTroopsListLabel;

    public RectTransform unitsQueuedBoxTransform;
    public Text unitsValue;
    public Text addedUnitsValue;
    public Text unitsQueuedLabel;
    public Text healingUnitsRemainingLabel;
    public Image iconBorder;
    public Text timeLabel;
    public Text timeValue;
    public Text timeLeftLabel;
    public Text timeLeftValue;
    public Slider healingProgressBar;
    public Button healButton;
    public Button instantHealButton;
    public Text instantHealPriceValue;
    public Image instantHealPremiumIcon;

    public Button healAddedUnitsButton;
    public Button requestHelpButton;
    public Button speedUpButton;

    public GameObject currencyCostComponent;
    public Transform currencyRequirementPanel;

    /// <summary>
    /// Last layout applied by ChangePanelState; compared on each update so the show/hide work runs
    /// only on a transition.
    /// </summary>
    private PanelState lastPanelState = PanelState.NotInitialised;
    /// <summary>
    /// Injured units merged into one entry per subtype across all bays. It stays null until the
    /// first CacheUnitList, so GetTotalTroopsInList or ListInjuredTroops before Init would throw.
    /// </summary>
    private List<Unit> cachedUnitList = null;
    /// <summary>
    /// Hospital production queue of the home city; its emptiness decides the Healing versus
    /// NotHealing states.
    /// </summary>
    private ProductionQueue productionQueue = null;
    /// <summary>
    /// Instantiated troop rows, one per cached unit type. They are destroyed and rebuilt on every
    /// ListInjuredTroops, so references to old rows do not survive a refresh.
    /// </summary>
    private List<GameObject> scrollElements = new List<GameObject>();
    /// <summary>
    /// Currency requirement widgets. SetupCostPanel reuses them by matching currency subtype and
    /// hides the ones no longer needed instead of recreating them.
    /// </summary>
    private List<GameObject> costElements = new List<GameObject>();

    /// <summary>
    /// Localization keys; each constant is looked up with LanguageContext.GetScriptLanguageEntry
    /// when a label is set.
    /// </summary>
    [Translate("Units Queued")]
    public const string medical_bay_units_queued = "medical_bay_units_queued";

    [Translate("Healing...")]
    public const string medical_bay_healing = "medical_bay_healing";

    [Translate("Clear Queue")]
    public const string medical_bay_clear_queue = "medical_bay_clear_queue";

    [Translate("Queue All")]
    public const string medical_bay_queue_all = "medical_bay_queue_all";

    [Translate("Clear Added")]
    public const string medical_bay_clear_added = "medical_bay_clear_added";

    [Translate("Add All")]
    public const string medical_bay_add_all = "medical_bay_add_all";

    /// <summary>
    /// Wires the button listeners once for the object's lifetime. Both the standard heal and the
    /// heal-added button call Heal(false); only instant heal passes true.
    /// </summary>
    public void Start()
    {
        clearQueueButton.onClick.AddListener(OnClearQueueButtonClick);
        queueAllButton.onClick.AddListener(OnQueueAllButtonClick);

        healButton.onClick.AddListener(OnStandardHealButtonClick);
        instantHealButton.onClick.AddListener(OnInstantHealButtonClick);

        healAddedUnitsButton.onClick.AddListener(OnHealAddedUnitsButtonClick);
        requestHelpButton.onClick.AddListener(OnRequestHelpButtonClick);
        speedUpButton.onClick.AddListener(OnSpeedUpButtonClick);
    }

    /// <summary>
    /// Subscribes before Init so production events are not missed. Every enable rebuilds the whole
    /// list from the current bays.
    /// </summary>
    public void OnEnable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.UnitProductionEvent += OnUnitProductionEvent;
        }

        Init();
    }

    /// <summary>
    /// Paired with the subscription in OnEnable so a hidden panel does not keep refreshing on
    /// production events.
    /// </summary>
    public void OnDisable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.UnitProductionEvent -= OnUnitProductionEvent;
        }
    }

    private void OnUnitProductionEvent(System.Object sender, System.EventArgs e)
    {
        // The direct cast assumes every UnitProductionEvent carries ProductionQueueEventArgs;
        // other argument types would throw here.
        ProductionQueueEventArgs args = (ProductionQueueEventArgs)e;
        ProductionQueue queue = args.queue;

        Player player = Player.GetCurrentPlayer();
        // Events from non-hospital queues, or with no current player, are ignored.
        if (player == null || !queue.IsHospital())
        {
            return;
        }

        // Only finished units (UnitsProduced) change bay contents, so only that event type
        // triggers a rebuild.
        if (args.eventType == ProductionEventType.UnitsProduced)
        {
            Refresh();
        }
    }

    public void Init()
    {
        // Re-fetches the hospital queue on each enable, so a changed home city is picked up.
        // Refresh below keeps the existing queue.
        City home = Player.GetCurrentHome();
        productionQueue = home.GetProductionQueue(ProductionQueue.HospitalSubtype);

        CacheUnitList();
        long totalTroopsInList = GetTotalTroopsInList();
        SetUnitsInjuredLabel(totalTroopsInList);
        ListInjuredTroops();

        UpdateQueuingElements();
    }

    /// <summary>
    /// Same rebuild as Init, minus the queue lookup. Every row is recreated, so any amounts typed
    /// into rows are lost.
    /// </summary>
    private void Refresh()
    {
        CacheUnitList();
        long totalTroopsInList = GetTotalTroopsInList();
        SetUnitsInjuredLabel(totalTroopsInList);
        ListInjuredTroops();

        UpdateQueuingElements();
    }

    /// <summary>
    /// Sets the labels and enabled look of the clear and queue-all buttons. The enable pattern
    /// depends on how many units are entered compared with the injured total.
    /// </summary>
    private void UpdateQueueButtons()
    {
        // With no rows both buttons start disabled. The checks below still run and settle the
        // final look.
        if (scrollElements.Count <= 0)
        {
            ToggleClearQueueButton(false);
            ToggleQueueAllButton(false);
        }

        long unitsQueued = GetUnitsQueuedValue();
        long totalTroopsInList = GetTotalTroopsInList();

        // While the hospital is already healing, the labels change to "Clear Added"/"Add All",
        // since entered units are added on top of the running heal.
        if (!productionQueue.IsEmpty())
        {
            clearQueueButton.GetComponentInChildren<Text>().text = LanguageContext.GetScriptLanguageEntry(medical_bay_clear_added);
            queueAllButton.GetComponentInChildren<Text>().text = LanguageContext.GetScriptLanguageEntry(medical_bay_add_all);
        }
        else
        {
            clearQueueButton.GetComponentInChildren<Text>().text = LanguageContext.GetScriptLanguageEntry(medical_bay_clear_queue);
            queueAllButton.GetComponentInChildren<Text>().text = LanguageContext.GetScriptLanguageEntry(medical_bay_queue_all);
        }

        // Example: 10 injured. With 0 entered, only Queue All is active. With 4 entered, both are
        // active. With 10 or more entered, only Clear is active. With 0 injured, both are
        // disabled.
        if (totalTroopsInList <= 0)
        {
            ToggleClearQueueButton(false);
            ToggleQueueAllButton(false);
        }
        else if (unitsQueued <= 0)
        {
            ToggleClearQueueButton(false);
            ToggleQueueAllButton(true);
        }
        else if (unitsQueued >= totalTroopsInList)
        {
            ToggleClearQueueButton(true);
            ToggleQueueAllButton(false);
        }
        else
        {
            ToggleClearQueueButton(true);
            ToggleQueueAllButton(true);
        }
    }

    /// <summary>
    /// Active uses the secondary style; queue-all below uses the primary style.
    /// </summary>
    private void ToggleClearQueueButton(bool activating)
    {
        if (activating)
        {
            ButtonUtils.ChangeButtonType(ButtonType.SecondaryActive, clearQueueButton);
        }
        else
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, clearQueueButton);
        }
    }

    private void ToggleQueueAllButton(bool activating)
    {
        if (activating)
        {
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, queueAllButton);
        }
        else
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, queueAllButton);
        }
    }

    /// <summary>
    /// Layout changes run first through ChangePanelState, then per-state values are filled in on
    /// every call, even when the state is unchanged.
    /// </summary>
    public void UpdateQueuingElements()
    {
        UpdateQueueButtons();

        PanelState currentPanelState = GetPanelState();
        if (lastPanelState != currentPanelState)
        {
            ChangePanelState(currentPanelState);
        }

        switch (currentPanelState)
        {
            // Healing with rows entered: costs and the "+N" added count are shown next to the
            // count of units already healing.
            case PanelState.Healing_UnitsQueued:
                SetupCostPanel();
                addedUnitsValue.gameObject.SetActive(true);
                addedUnitsValue.text = "+" + CostUtils.LargeValueFormat(GetUnitsQueuedValue());
                SetUnitsCurrentHealing();
                break;

            // Not healing with rows entered: shows the combined heal time, the entered count and
            // the premium price for an instant heal.
            case PanelState.NotHealing_UnitsQueued:
                currencyRequirementPanel.gameObject.SetActive(true);
                SetupCostPanel();
                long queuedUnitsHealingTime = CalculateQueuedUnitsHealTime();
                timeValue.text = TimeUtils.GetTimeDurationText(queuedUnitsHealingTime);
                SetUnitsQueuedValue();
                instantHealPriceValue.text = GetInstantHealingCost().ToString();
                break;

            // Help availability can change while healing, so it is re-checked on every update, not
            // only on state change.
            case PanelState.Healing_NothingQueued:
                SetRequestHelpButton(CanRequestHelp());
                SetUnitsCurrentHealing();
                break;

            case PanelState.NotHealing_NothingQueued:
                unitsValue.text = "0";
                break;
        }
    }

    /// <summary>
    /// Sums the premium-currency price of healing the entered amount of each row. Rows without a
    /// troop component, or with an input of zero or less, add nothing. Example: rows priced 30 and
    /// 12 for their inputs give 42.
    /// </summary>
    private long GetInstantHealingCost()
    {
        long totalPremiumCost = 0;

        for (int i = 0; i < scrollElements.Count; ++i)
        {
            MedicalBayTroopComponent troopComponent = scrollElements[i].GetComponent<MedicalBayTroopComponent>();
            if(troopComponent == null)
            {
                continue;
            }

            Unit scrollUnit = troopComponent.GetUnit();
            long addedUnits = troopComponent.GetInputFieldValue();
            if (addedUnits <= 0L)
            {
                continue;
            }

            List<Cost> productionCosts = scrollUnit.GetProductionCosts(true, addedUnits);
            long premiumCost = Unit.GetPremiumCosts(productionCosts, scrollUnit.UnitType, scrollUnit.BuildCost, addedUnits, true);
            totalPremiumCost += premiumCost;
        }

        return totalPremiumCost;
    }

    /// <summary>
    /// Records the new state before applying its layout, so the next update sees the transition as
    /// done.
    /// </summary>
    private void ChangePanelState(PanelState newState)
    {
        lastPanelState = newState;

        switch (newState)
        {
            case PanelState.Healing_NothingQueued:
                SetHealingNothingQueuedState();
                break;

            case PanelState.Healing_UnitsQueued:
                SetHealingUnitsQueuedState();
                break;

            case PanelState.NotHealing_NothingQueued:
                SetNotHealingNothingQueuedState();
                break;

            case PanelState.NotHealing_UnitsQueued:
                SetNotHealingUnitsQueuedState();
                break;
        }
    }

    /// <summary>
    /// Help needs a current player in an alliance and a hospital timer that allows alliance help.
    /// With no timer (nothing healing), the result is false.
    /// </summary>
    private bool CanRequestHelp()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || !player.HasAlliance())
        {
            return false;
        }

        GameTimer timer = productionQueue.GetTimer();
        if (timer != null && timer.IsAllianceHelpAllowed())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Healing with nothing entered: progress slider, speed-up and request-help are shown; heal
    /// buttons, cost panel and the "+N" value are hidden.
    /// </summary>
    private void SetHealingNothingQueuedState()
    {
        ToggleUnitsQueuedPanel(false);
        ToggleShowSlider(true);
        SetRequestHelpButton(CanRequestHelp());

        speedUpButton.gameObject.SetActive(true);
        instantHealButton.gameObject.SetActive(false);
        healButton.gameObject.SetActive(false);
        healAddedUnitsButton.gameObject.SetActive(false);
        timeLeftValue.color = TextUtils.highlightedColor;

        currencyRequirementPanel.gameObject.SetActive(false);
        addedUnitsValue.gameObject.SetActive(false);
    }

    /// <summary>
    /// Healing with units entered: only the heal-added button remains among the action buttons. The
    /// time-left colour set here is updated every second by RefreshTimeLeftLabel.
    /// </summary>
    private void SetHealingUnitsQueuedState()
    {
        ToggleUnitsQueuedPanel(false);
        ToggleShowSlider(true);

        healAddedUnitsButton.gameObject.SetActive(true);
        requestHelpButton.gameObject.SetActive(false);
        speedUpButton.gameObject.SetActive(false);
        instantHealButton.gameObject.SetActive(false);
        healButton.gameObject.SetActive(false);
        timeLeftValue.color = TextUtils.orangeColor;

        currencyRequirementPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Idle with nothing entered: the heal buttons are visible but disabled, the price is hidden,
    /// and the time shows a placeholder.
    /// </summary>
    private void SetNotHealingNothingQueuedState()
    {
        ToggleUnitsQueuedPanel(true);
        ToggleShowSlider(false);

        addedUnitsValue.gameObject.SetActive(false);
        healButton.gameObject.SetActive(true);
        instantHealButton.gameObject.SetActive(true);
        healAddedUnitsButton.gameObject.SetActive(false);
        requestHelpButton.gameObject.SetActive(false);
        speedUpButton.gameObject.SetActive(false);
        currencyRequirementPanel.gameObject.SetActive(false);

        ButtonUtils.ChangeButtonType(ButtonType.Disabled, healButton);
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, instantHealButton);
        instantHealPriceValue.gameObject.SetActive(false);
        instantHealPremiumIcon.gameObject.SetActive(false);
        timeValue.text = "---";
    }

    /// <summary>
    /// Idle with units entered: the heal buttons are active with the price shown. SetupCostPanel
    /// may then disable them if the player cannot pay.
    /// </summary>
    private void SetNotHealingUnitsQueuedState()
    {
        ToggleUnitsQueuedPanel(true);
        ToggleShowSlider(false);

        addedUnitsValue.gameObject.SetActive(false);
        healButton.gameObject.SetActive(true);
        instantHealButton.gameObject.SetActive(true);
        healAddedUnitsButton.gameObject.SetActive(false);
        requestHelpButton.gameObject.SetActive(false);
        speedUpButton.gameObject.SetActive(false);
        currencyRequirementPanel.gameObject.SetActive(true);

        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, healButton);
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, instantHealButton);
        instantHealPriceValue.gameObject.SetActive(true);
        instantHealPremiumIcon.gameObject.SetActive(true);
    }

    /// <summary>
    /// Activates the button when it is enabled, but never hides it. When it is not enabled, it only
    /// switches to the disabled style, so the caller's layout decides visibility.
    /// </summary>
    private void SetRequestHelpButton(bool enabled)
    {
        if (enabled && !requestHelpButton.gameObject.activeSelf)
        {
            requestHelpButton.gameObject.SetActive(true);
        }

        ButtonUtils.ChangeButtonType(enabled ? ButtonType.AllianceEnabled : ButtonType.Disabled, requestHelpButton);
    }

    /// <summary>
    /// Runs in three passes: merge the costs of all entered rows, hide currency widgets that are no
    /// longer needed, then create or update widgets and set the heal buttons' interactable state.
    /// </summary>
    private void SetupCostPanel()
    {
        List<Cost> requirementCosts = new List<Cost>();

        // Get the cost of all scroll elements
        for (int i = 0; i < scrollElements.Count; ++i)
        {
            MedicalBayTroopComponent troopComponent = scrollElements[i].GetComponent<MedicalBayTroopComponent>();
            if(troopComponent != null)
            {
                Unit scrollUnit = troopComponent.GetUnit();
                long addedUnits = troopComponent.GetInputFieldValue();

                // Only an exact zero is skipped here. GetInstantHealingCost also skips negative
                // inputs.
                if (addedUnits == 0L)
                {
                    continue;
                }

                List<Cost> productionCosts = scrollUnit.GetProductionCosts(true, addedUnits);
                for (int j = 0; j < productionCosts.Count; ++j)
                {
                    Cost productionCost = productionCosts[j];
                    // Costs are merged by subtype and target subtype. Example: two rows needing
                    // 100 and 50 of the same currency give one entry of 150.
                    Cost scrollElementCost = requirementCosts.GetCostTargetSubtype(productionCost.Subtype, productionCost.TargetSubtype);
                    if (scrollElementCost != null)
                    {
                        scrollElementCost.Quantity += productionCost.Quantity;
                    }
                    else
                    {
                        requirementCosts.Add(productionCost);
                    }
                }
            }
        }

        // Get rid of all requirement cost the player does not need to use any more
        for (int i = 0; i < costElements.Count; ++i)
        {
            GameObject costElement = costElements[i];
            // A widget stays visible only if the merged list still has a "currency" cost for its
            // currency subtype.
            Cost requirementCost = requirementCosts.GetCostTargetSubtype("currency", costElement.GetComponent<CurrencyRequirementPanel>().GetCurrencySubtype());
            if (requirementCost == null)
            {
                costElement.SetActive(false);
            }
            else
            {
                costElement.SetActive(true);
            }
        }

        bool canMeetCosts = true;
        Player player = Player.GetCurrentPlayer();

        // Generate (or update) all the current requirement costs
        for (int i = 0; i < requirementCosts.Count; ++i)
        {
            Cost requirementCost = requirementCosts[i];
            // Every merged cost, including non-currency ones, is checked against the player with a
            // multiplier of 1. One unmet cost disables the standard heal.
            if (!requirementCost.CheckCostMet(player, 1L))
            {
                canMeetCosts = false;
            }

            // Only positive currency costs get a widget; other cost types affect only
            // canMeetCosts.
            if (!requirementCost.Subtype.Equals("currency") || requirementCost.Quantity <= 0L)
            {
                continue;
            }

            // Find the component for this cost
            int foundReqIndex = costElements.FindIndex(costElement =>
            {
                return costElement.GetComponent<CurrencyRequirementPanel>().GetCurrencySubtype().Equals(requirementCost.TargetSubtype);
            });

            // If we do not have a component for this cost
            if (foundReqIndex == -1)
            {
                // Create a new cost component
                GameObject newRequirementElement = Instantiate(currencyCostComponent);
                // The new widget goes under the requirement panel. Scale is reset to one so it is
                // not distorted by the parent's scale.
                newRequirementElement.transform.SetParent(this.currencyRequirementPanel);
                newRequirementElement.transform.localScale = Vector3.one;
                costElements.Add(newRequirementElement);
                CurrencyRequirementPanel currencyRequirementPanel = newRequirementElement.GetComponent<CurrencyRequirementPanel>();
                // A new widget gets the whole cost through SetCost; existing ones only update
                // their quantity through SetValue.
                currencyRequirementPanel.SetCost(requirementCost);
            }
            else
            {
                // Otherwise, set the component to the correct value
                costElements[foundReqIndex].GetComponent<CurrencyRequirementPanel>().SetValue(requirementCost.Quantity);
            }
        }

        if (!canMeetCosts)
        {
            // The style changes only when interactable differs from the target, so repeated
            // updates do not re-apply it.
            if (healButton.interactable)
            {
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, healButton);
            }
        }
        else
        {
            if (!healButton.interactable)
            {
                ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, healButton);
            }
        }

        // Instant heal depends only on premium currency against GetInstantHealingCost. The price
        // label and icon are shown or hidden together with the button state.
        long playerCoins = player.CurrencySet.Quantity(Currency.PremiumCurrency);
        if (GetInstantHealingCost() <= playerCoins)
        {
            if (!instantHealButton.interactable)
            {
                ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, instantHealButton);
                instantHealPriceValue.gameObject.SetActive(true);
                instantHealPremiumIcon.gameObject.SetActive(true);
            }
        }
        else
        {
            if (instantHealButton.interactable)
            {
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, instantHealButton);
                instantHealPriceValue.gameObject.SetActive(false);
                instantHealPremiumIcon.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Adds the heal times of all rows with a positive input. Times are summed, not overlapped:
    /// rows taking 60 s and 90 s give 150 s.
    /// </summary>
    private long CalculateQueuedUnitsHealTime()
    {
        long totalDurationSeconds = 0;
        for (int i = 0; i < scrollElements.Count; ++i)
        {
            MedicalBayTroopComponent troopComponent = scrollElements[i].GetComponent<MedicalBayTroopComponent>();
            if(troopComponent != null)
            {
                long inputFieldValue = troopComponent.GetInputFieldValue();
                if (inputFieldValue > 0)
                {
                    Unit unit = troopComponent.GetUnit();
                    long unitDurationSeconds = Unit.CalculateProductionTimeSeconds(unit.UnitType, unit.BuildCost, true, inputFieldValue, true);
                    totalDurationSeconds += unitDurationSeconds;
                }
            }
        }

        return totalDurationSeconds;
    }

    /// <summary>
    /// Swaps between the live progress display (slider and time left) and the static estimate (time
    /// label and value). It also starts or stops the once-per-second slider refresh.
    /// </summary>
    private void ToggleShowSlider(bool show)
    {
        healingProgressBar.gameObject.SetActive(show);
        timeLeftLabel.gameObject.SetActive(show);
        timeLeftValue.gameObject.SetActive(show);

        timeLabel.gameObject.SetActive(!show);
        timeValue.gameObject.SetActive(!show);
        if (show)
        {
            // The IsInvoking guard prevents stacking a second repeating call when the slider is
            // shown again. The string must match the method name exactly.
            if (!IsInvoking("RefreshProgressSlider"))
            {
                InvokeRepeating("RefreshProgressSlider", 0f, 1f);
            }
        }
        else
        {
            if (IsInvoking("RefreshProgressSlider"))
            {
                CancelInvoke("RefreshProgressSlider");
            }
        }
    }

    private void RefreshProgressSlider()
    {
        // Slider value comes from the queue's total and remaining production time, and is
        // recomputed every second while shown.
        healingProgressBar.value = UnityUtils.UpdateProgressSlider(productionQueue.GetTotalProductionTime(), productionQueue.GetRemainingProductionTime());
        RefreshTimeLeftLabel();
    }

    /// <summary>
    /// With units entered, shows the running heal's remaining time plus the time to heal the
    /// entered units, in the highlight colour. Otherwise it shows only the remaining time, in
    /// orange.
    /// </summary>
    private void RefreshTimeLeftLabel()
    {
        long unitsQueued = GetUnitsQueuedValue();
        if (unitsQueued > 0L)
        {
            List<Unit> unitsQueuedList = new List<Unit>();
            for (int i = 0; i < scrollElements.Count; i++)
            {
                MedicalBayTroopComponent troopComponent = scrollElements[i].GetComponent<MedicalBayTroopComponent>();
                unitsQueuedList.Add(troopComponent.GetUnit());
            }

            // Example: 120 s left on the running heal plus 150 s for entered rows shows 270 s.
            timeLeftValue.text = TimeUtils.GetTimeDurationText(productionQueue.GetRemainingProductionTime() + CalculateQueuedUnitsHealTime());
            timeLeftValue.color = TextUtils.highlightedColor;
        }
        else
        {
            timeLeftValue.text = TimeUtils.GetTimeDurationText(productionQueue.GetRemainingProductionTime());
            timeLeftValue.color = TextUtils.orangeColor;
        }
    }

    /// <summary>
    /// When collapse is true, the box is 150 high and labelled "Units Queued". When false, it is
    /// 190 high, labelled "Healing...", and also shows the remaining label and icon border. Only
    /// the height changes; the width is kept.
    /// </summary>
    private void ToggleUnitsQueuedPanel(bool collapse)
    {
        if (collapse)
        {
            unitsQueuedLabel.text = LanguageContext.GetScriptLanguageEntry(medical_bay_units_queued);
            unitsQueuedBoxTransform.sizeDelta = new Vector2(unitsQueuedBoxTransform.sizeDelta.x, 150f);
        }
        else
        {
            unitsQueuedLabel.text = LanguageContext.GetScriptLanguageEntry(medical_bay_healing);
            unitsQueuedBoxTransform.sizeDelta = new Vector2(unitsQueuedBoxTransform.sizeDelta.x, 190f);
        }

        healingUnitsRemainingLabel.gameObject.SetActive(!collapse);
        iconBorder.gameObject.SetActive(!collapse);
    }

    /// <summary>
    /// Shows the injured total over the summed capacity of all bays, for example "350/1000". With
    /// no injured units the text is "0 / " and the capacity.
    /// </summary>
    private void SetUnitsInjuredLabel(long totalInjuredTroops)
    {
        if (totalInjuredTroops <= 0)
        {
            unitsInjuredValue.text = "0 / " + CostUtils.LargeValueFormat(TotalInjuredCapacity());
        }
        else
        {
            unitsInjuredValue.text = CostUtils.LargeValueFormat(totalInjuredTroops) + "/" + CostUtils.LargeValueFormat(TotalInjuredCapacity());
        }
    }

    /// <summary>
    /// Destroys the old rows before creating new ones. With no injured units, the empty-list label
    /// is shown and no rows are made.
    /// </summary>
    private void ListInjuredTroops()
    {
        ClearInjuredTroops();

        long totalTroopsInList = GetTotalTroopsInList();
        if (totalTroopsInList <= 0L)
        {
            injuredTroopsListLabel.enabled = true;
        }
        else
        {
            injuredTroopsListLabel.enabled = false;
            for (int i = 0; i < cachedUnitList.Count; ++i)
            {
                GameObject troopComponent = UnityUtils.InstantiateFromPrefab(troopListObject, scrollView);
                scrollElements.Add(troopComponent);
                MedicalBayTroopComponent newTroopComponent = troopComponent.GetComponent<MedicalBayTroopComponent>();
                // Each row gets its merged cached unit, so its quantity is the total across all
                // bays for that subtype.
                newTroopComponent.Init(cachedUnitList[i]);
            }
        }
    }

    /// <summary>
    /// Capacity is the sum of GetUnitCapacity for the current player over every medical bay in the
    /// home city.
    /// </summary>
    private long TotalInjuredCapacity()
    {
        List<Structure> medicalBayList = null;

        Player player = Player.GetCurrentPlayer();
        City home = player.GetHome();
        medicalBayList = home.GetStructureListByBuildingType(StructureType.MedicalBay);

        long totalSpace = 0;
        for (int i = 0; i < medicalBayList.Count; ++i)
        {
            totalSpace += medicalBayList[i].GetUnitCapacity(player);
        }

        return totalSpace;
    }

    /// <summary>
    /// Adds the quantities of the cached units, so CacheUnitList must have run first.
    /// </summary>
    private long GetTotalTroopsInList()
    {
        long numberTroopsInList = 0;
        for (int i = 0; i < cachedUnitList.Count; ++i)
        {
            numberTroopsInList += cachedUnitList[i].Quantity;
        }

        return numberTroopsInList;
    }

    /// <summary>
    /// Rebuilds the cache in place. Each subtype appears once, created with Unit.Create, and later
    /// bays add to that entry. Example: bay A holds 5 of a type and bay B holds 3, giving one entry
    /// of 8.
    /// </summary>
    protected void CacheUnitList()
    {
        if (cachedUnitList == null)
        {
            cachedUnitList = new List<Unit>(1);
        }

        List<Structure> medicalBayList = Player.GetCurrentHome().GetStructureListByBuildingType(StructureType.MedicalBay);

        // Cleared on every call so quantities are not counted again on each refresh.
        cachedUnitList.Clear();

        // Go through each medical bay in the players home county
        for (int i = 0; i < medicalBayList.Count; ++i)
        {
            // See if there are already units in the cache unit list
            List<Unit> medicalBayUnits = medicalBayList[i].GetFullUnitList();
            for (int unitsIndex = 0; unitsIndex < medicalBayUnits.Count; ++unitsIndex)
            {
                Unit medicalBayUnit = medicalBayUnits[unitsIndex];

                Unit checkUnit = cachedUnitList.Get(medicalBayUnit.Subtype);
                if (checkUnit != null)
                {
                    // Add to the existing unit
                    checkUnit.Quantity += medicalBayUnit.Quantity;
                }
                else
                {
                    cachedUnitList.Add(Unit.Create(medicalBayUnit.Subtype, medicalBayUnit.Owner, medicalBayUnit.Quantity));
                }
            }
        }
    }

    /// <summary>
    /// Shows the number of units the hospital queue is currently healing, not the entered amount.
    /// </summary>
    private void SetUnitsCurrentHealing()
    {
        unitsValue.text = CostUtils.LargeValueFormat(productionQueue.CalculateUnitCount());
    }

    public void SetUnitsQueuedValue()
    {
        unitsValue.text = CostUtils.LargeValueFormat(GetUnitsQueuedValue());
    }

    /// <summary>
    /// Sums the inputs of every row. Unlike the other loops there is no null check, so a row
    /// without a MedicalBayTroopComponent would throw here.
    /// </summary>
    private long GetUnitsQueuedValue()
    {
        long unitsQueued = 0;
        for (int i = 0; i < scrollElements.Count; i++)
        {
            MedicalBayTroopComponent troopComponent = scrollElements[i].GetComponent<MedicalBayTroopComponent>();
            unitsQueued += troopComponent.GetInputFieldValue();
        }

        return unitsQueued;
    }

    /// <summary>
    /// Empties the selection by setting each row's slider to zero; entered amounts are read back
    /// through GetInputFieldValue.
    /// </summary>
    private void OnClearQueueButtonClick()
    {
        for (int i = 0; i < scrollElements.Count; ++i)
        {
            MedicalBayTroopComponent troopComponent = scrollElements[i].GetComponent<MedicalBayTroopComponent>();
            if (troopComponent != null)
            {
                troopComponent.troopValueSlider.value = 0;
            }
        }
    }

    /// <summary>
    /// Sets each row's slider to its merged quantity, selecting every injured unit of that type.
    /// </summary>
    private void OnQueueAllButtonClick()
    {
        for (int i = 0; i < scrollElements.Count; ++i)
        {
            MedicalBayTroopComponent troopComponent = scrollElements[i].GetComponent<MedicalBayTroopComponent>();
            if (troopComponent != null)
            {
                troopComponent.troopValueSlider.value = troopComponent.GetUnit().Quantity;
            }
        }
    }

    /// <summary>
    /// Uses the same standard heal as the heal button, for units added while a heal is already
    /// running.
    /// </summary>
    private void OnHealAddedUnitsButtonClick()
    {
        Heal(false);
    }

    /// <summary>
    /// Checks the same conditions as CanRequestHelp again at click time. The button is disabled
    /// only when the request succeeds, while the panel refreshes whenever a request was attempted.
    /// </summary>
    private void OnRequestHelpButtonClick()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        GameTimer timer = productionQueue.GetTimer();
        if (timer != null && timer.IsAllianceHelpAllowed() && player.HasAlliance())
        {
            if (AllianceHelpRequest.RequestHelp(timer))
            {
                SetRequestHelpButton(false);
            }
            Refresh();
        }
    }

    /// <summary>
    /// Opens the shared speed-up panel for the hospital queue; a missing current player does
    /// nothing.
    /// </summary>
    private void OnSpeedUpButtonClick()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        UIController uiController = UIController.GetUIController();
        uiController.speedUpPanel.Init(productionQueue);
        ActivityManager.Show(uiController.speedUpPanel);
    }

    private void OnStandardHealButtonClick()
    {
        Heal(false);
    }

    /// <summary>
    /// Passes instant to each HealUnitTask; the cost checks are done in SetupCostPanel, not here.
    /// </summary>
    private void OnInstantHealButtonClick()
    {
        Heal(true);
    }

    /// <summary>
    /// Merges row inputs into one request per subtype. It then fills each request from the bays in
    /// list order, building at most one task per bay for each subtype. Example: 8 entered, bay 1
    /// holding 5 and bay 2 holding 6 give tasks for 5 and 3.
    /// </summary>
    private void Heal(bool instant)
    {
        List<Unit> unitsToHeal = new List<Unit>();
        for (int i = 0; i < scrollElements.Count; ++i)
        {
            MedicalBayTroopComponent troopComponent = scrollElements[i].GetComponent<MedicalBayTroopComponent>();
            Unit troopComponentUnit = troopComponent.GetUnit();

            long inputAmount = troopComponent.GetInputFieldValue();

            Unit mergedUnit = unitsToHeal.Get(troopComponentUnit.Subtype);
            if (mergedUnit == null)
            {
                // The owner argument is -1L for this merge list; the per-bay units below are
                // created with the player's id.
                unitsToHeal.Add(Unit.Create(troopComponentUnit.Subtype, -1L, inputAmount));
            }
            else
            {
                mergedUnit.Quantity += inputAmount;
            }
        }

        Player player = Player.GetCurrentPlayer();
        City home = player.GetHome();

        List<Structure> medicalBayList = home.GetStructureListByBuildingType(StructureType.MedicalBay);
        bool healingStarted = false;
        for (int i = 0; i < unitsToHeal.Count; ++i)
        {
            Unit u = unitsToHeal[i];
            long totalUnitsNeeded = u.Quantity;
            for (int j = 0; j < medicalBayList.Count; ++j)
            {
                Structure structure = medicalBayList[j];
                List<Unit> unitsToHealAtStructure = null;
                for (int unitsAtStructureIndex = 0; unitsAtStructureIndex < structure.Units.Count; ++unitsAtStructureIndex)
                {
                    Unit unitAtStructure = structure.Units[unitsAtStructureIndex];

                    // If the subtype matches
                    if (unitAtStructure.Subtype.Equals(u.Subtype))
                    {
                        long unitsToAdd = 0;
                        // Takes the smaller of what the bay holds and what is still needed, so no
                        // bay is asked for more than it holds.
                        if (unitAtStructure.Quantity < totalUnitsNeeded)
                        {
                            unitsToAdd = unitAtStructure.Quantity;
                        }
                        else
                        {
                            unitsToAdd = totalUnitsNeeded;
                        }

                        // A zero amount (nothing entered, or the request already filled) adds no
                        // unit. That keeps a bay with nothing to give out of the tasks.
                        if (unitsToAdd > 0)
                        {
                            totalUnitsNeeded -= unitsToAdd;
                            if (unitsToHealAtStructure == null)
                            {
                                unitsToHealAtStructure = new List<Unit>(1);
                            }
                            unitsToHealAtStructure.Add(Unit.Create(u.Subtype, player.UniqueId, unitsToAdd));
                            if (totalUnitsNeeded <= 0)
                            {
                                // Stops scanning this bay's units once the request is filled.
                                // Later bays then get zero and create no task.
                                break;
                            }
                        }
                    }
                }

                if (unitsToHealAtStructure != null && unitsToHealAtStructure.Count > 0)
                {
                    // A bay holding several requested subtypes receives a separate task for each
                    // subtype, because tasks are built inside the loop over unitsToHeal.
                    HealUnitTask healUnitTask = new HealUnitTask(structure, unitsToHealAtStructure, instant);
                    if (healUnitTask.Execute())
                    {
                        healingStarted = true;
                    }
                }
            }
        }

        // The panel rebuilds only if at least one task started. Otherwise the rows keep their
        // entered values.
        if (healingStarted)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Destroys every currency widget and empties the list, so SetupCostPanel would create them
    /// again.
    /// </summary>
    private void ClearCosts()
    {
        for (int i = 0; i < costElements.Count; ++i)
        {
            Destroy(costElements[i]);
        }

        costElements.Clear();
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame in Unity, but the list is cleared at once, so
    /// new rows are tracked on their own. The units value resets to "0" with the rows.
    /// </summary>
    private void ClearInjuredTroops()
    {
        for (int i = 0; i < scrollElements.Count; ++i)
        {
            Destroy(scrollElements[i]);
        }

        scrollElements.Clear();
        unitsValue.text = "0";
    }

    /// <summary>
    /// A busy hospital queue gives a Healing state, and any positive total input gives UnitsQueued.
    /// The two checks combine into the four layouts.
    /// </summary>
    private PanelState GetPanelState()
    {
        long unitsQueuedValue = GetUnitsQueuedValue();

        if (!productionQueue.IsEmpty())
        {
            if (unitsQueuedValue > 0)
            {
                return PanelState.Healing_UnitsQueued;
            }
            else
            {
                return PanelState.Healing_NothingQueued;
            }
        }
        else
        {
            if (unitsQueuedValue > 0)
            {
                return PanelState.NotHealing_UnitsQueued;
            }
            else
            {
                return PanelState.NotHealing_NothingQueued;
            }
        }
    }

    /// <summary>
    /// True keeps input from reaching anything behind this window while it is open.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }
}
