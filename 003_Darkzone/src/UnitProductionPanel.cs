/*
 * Runs the window that lists the units a production structure can make, grouped by tabs for
 * infantry, vehicles or defenses. Init stores the structure and panel type, loads the unit type
 * molds, fills in the unit count and header, and marks the list for rebuild. OnEnable then opens
 * the default tab for the panel type. A tab click shows the matching tab panel, hides the others
 * and rebuilds the scroll list from the unit cache for the chosen types. While enabled, the panel
 * listens for unit production events to refresh its count, and picking a unit opens the troop
 * building panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class UnitProductionPanel : WindowPanel {

    public Text headerLabel;
    /// <summary>
    /// Prefab cloned once per listed unit; it must carry a UnitPanel component, since
    /// CreateUnitPanel initialises one on each clone.
    /// </summary>
    public GameObject spawnableUnitPanel;
    public Transform scrollView;
    public ScrollRect scrollViewRect;
    public TroopBuildingPanel troopBuildingPanel;
    public CurrentProductionPanel currentProductionPanel;

    public Text totalUnitsLabel;
    public Text totalUnitsValue;

    public Button speedupButton;

    /// <summary>
    /// Each array may hold several buttons for the same tab, and Awake wires every one of them to
    /// the same handler.
    /// </summary>
    public Button[] airVehiclesTabs;
    public Button[] groundVehiclesTabs;
    public Button[] specializedVehiclesTabs;
    public Button[] lightInfantryTabs;
    public Button[] heavyInfantryTabs;
    public Button[] specializedInfantryTabs;
    public Button[] basicDefenseTabs;
    public Button[] advancedDefenseTabs;
    public Button[] airDefenseTabs;
    public Button[] experimentalDefenseTabs;
    public Button troopBreakdown;


    /// <summary>
    /// For a type that matches one of its branches, OnTabClick shows one of these panels and hides
    /// all the others across the vehicle, infantry and defense groups.
    /// </summary>
    public GameObject airVehicleTabsPanel;
    public GameObject groundVehicleTabsPanel;
    public GameObject specializedVehicleTabsPanel;
    public GameObject lightInfantryTabsPanel;
    public GameObject heavyInfantryTabsPanel;
    public GameObject specializedInfantryTabsPanel;
    public GameObject basicDefenseTabsPanel;
    public GameObject advancedDefenseTabsPanel;
    public GameObject airDefenseTabsPanel;
    public GameObject experimentalDefenseTabsPanel;

    /// <summary>
    /// Passed into every created unit panel through UnitPanel.Init.
    /// </summary>
    public LitePanel unlearnTroopsInfoPanel;
    public UnitOverviewPanel unitOverviewPanel;
    /// <summary>
    /// Used instead of unitOverviewPanel when the structure's production queue is a defense queue.
    /// </summary>
    public UnitOverviewPanel defensesOverviewPanel;
    public Button troopInfoButton;

    /// <summary>
    /// Unit panel objects currently in the scroll view. ClearList destroys them and RebuildList
    /// refills the list, and the tutorial reads it through GetUnitGameObjectList.
    /// </summary>
    List<GameObject> listObjects;

    /// <summary>
    /// Molds loaded by InitUnitTypes. OnTabClick compares against them by reference to decide which
    /// tab panel to show, and OnEnable uses three of them as the default tabs.
    /// </summary>
    private UnitTypeMold groundVehiclesType;
    private UnitTypeMold airVehiclesType;
    private UnitTypeMold lightInfantryType;
    private UnitTypeMold heavyInfantryType;
    private UnitTypeMold basicDefensesType;
    private UnitTypeMold advancedDefensesType;
    private UnitTypeMold airDefensesType;
    private UnitTypeMold experimentalDefensesType;

    /// <summary>
    /// Script language keys passed to LanguageContext.GetScriptLanguageEntry: three headers chosen
    /// by panel type and four caption keys chosen by structure type.
    /// </summary>
    [Translate("Troop Training")]
    private static readonly string troopTrainingHeaderText = "production_panel_troop_header";

    [Translate("Vehicle Production")]
    private static readonly string vehicleProductionHeaderText = "production_panel_vehicle_header";

    [Translate("Defense Construction")]
    private static readonly string defenseProductionHeaderText = "production_panel_defense_header";

    //bottom labels
    [Translate("Total Units")]
    private static readonly string troop_production_total_units = "troop_production_total_units";
    [Translate("Vehicles Built")]
    private static readonly string troop_production_vehicles_built = "troop_production_vehicles_built";
    [Translate("Troops Trained")]
    private static readonly string troop_production_troops_trained = "troop_production_troops_trained";
    [Translate("Defenses Built")]
    private static readonly string troop_production_defenses_built = "troop_production_defenses_built";

    /// <summary>
    /// Set by Init and read by OnEnable to pick the default tab.
    /// </summary>
    UnitProductionPanelType panelType;
    Structure structure;
    /// <summary>
    /// True when the list must be rebuilt on the next enable. Init and FlagForRebuild set it, while
    /// RebuildList and OnDisable clear it.
    /// </summary>
    bool requiresRebuild;

    /// <summary>
    /// The list is created here so that it already exists before Awake, any rebuild or any call to
    /// GetUnitGameObjectList.
    /// </summary>
    public UnitProductionPanel() {
        listObjects = new List<GameObject>();
    }

    /// <summary>
    /// Exposes the list of game objects so that it can be added to the tutorial event context.
    /// </summary>
    /// <returns>The unit game object list.</returns>
    public List<GameObject> GetUnitGameObjectList() {
        // Returns the live list rather than a copy, so callers see later rebuilds.
        return listObjects;
    }

    public void Awake() {
        // Each lambda reads its mold field when the button is clicked, not when Awake runs, so it
        // uses whatever InitUnitTypes has stored by then, even if Awake runs before Init.
        for (int i = 0; i < airVehiclesTabs.Length; i++)
            airVehiclesTabs[i].onClick.AddListener( () => { OnTabClick(airVehiclesType); } );
        for (int i = 0; i < groundVehiclesTabs.Length; i++)
            groundVehiclesTabs[i].onClick.AddListener( () => { OnTabClick(groundVehiclesType); } );
        // Specialized tabs go to their own handlers, which rebuild from a whole group of unit
        // types rather than from one mold.
        for (int i = 0; i < specializedVehiclesTabs.Length; i++)
            specializedVehiclesTabs[i].onClick.AddListener(() => { OnSpecializedVehiclesTabClick(); });
        for (int i = 0; i < specializedInfantryTabs.Length; i++)
            specializedInfantryTabs[i].onClick.AddListener(() => { OnSpecializedInfantryTabClick(); });
        for (int i = 0; i < heavyInfantryTabs.Length; i++)
            heavyInfantryTabs[i].onClick.AddListener( () => { OnTabClick(heavyInfantryType); } );
        for (int i = 0; i < lightInfantryTabs.Length; i++)
            lightInfantryTabs[i].onClick.AddListener( () => { OnTabClick(lightInfantryType); } );
        for (int i = 0; i < basicDefenseTabs.Length; i++)
            basicDefenseTabs[i].onClick.AddListener( () => { OnTabClick(basicDefensesType); } );
        for (int i = 0; i < advancedDefenseTabs.Length; i++)
            advancedDefenseTabs[i].onClick.AddListener( () => { OnTabClick(advancedDefensesType); } );
        for (int i = 0; i < airDefenseTabs.Length; i++)
            airDefenseTabs[i].onClick.AddListener( () => { OnTabClick(airDefensesType); } );
        for (int i = 0; i < experimentalDefenseTabs.Length; i++)
            experimentalDefenseTabs[i].onClick.AddListener( () => { OnTabClick(experimentalDefensesType); } );

        speedupButton.onClick.AddListener(() => { OnSpeedUpButtonClick(); });
    }

    /// <summary>
    /// OnEnable relies on the panel type and structure stored here. Setting requiresRebuild makes
    /// the next enable open the default tab. For any panel type value not listed in the switch, the
    /// header text stays as it was.
    /// </summary>
    public void Init(Structure structure, UnitProductionPanelType panelType) {
        this.panelType = panelType;

        // The structure must be stored before UpdateTotalUnits runs, because that method logs an
        // error and returns when the structure is null.
        this.structure = structure;
        requiresRebuild = true;
        InitUnitTypes();
        UpdateTotalUnits();

        currentProductionPanel.UpdatePanel(structure);
        switch (panelType) {
            case UnitProductionPanelType.Troops:
                headerLabel.text = LanguageContext.GetScriptLanguageEntry(troopTrainingHeaderText);
                break;
            case UnitProductionPanelType.Vehicles:
                headerLabel.text = LanguageContext.GetScriptLanguageEntry(vehicleProductionHeaderText);
                break;
            case UnitProductionPanelType.Walls:
                headerLabel.text = LanguageContext.GetScriptLanguageEntry(defenseProductionHeaderText);
                break;
        }

        // Scrolls the list back to its start each time the panel is initialised.
        StartScrollUpdate();
    }

    /// <summary>
    /// Schedules DelayedScrollUpdate about 0.05 seconds later; repeated calls within that window
    /// schedule it only once, because of the IsInvoking check.
    /// </summary>
    protected void StartScrollUpdate() {
        //defer the reset so that the UI updates properly
        if (!IsInvoking("DelayedScrollUpdate"))
            Invoke("DelayedScrollUpdate", 0.05f);
    }

    private void DelayedScrollUpdate() {
        // A value of zero puts the horizontal scroll at its leftmost position.
        scrollViewRect.horizontalNormalizedPosition = 0;
    }

    /// <summary>
    /// Looks up eight molds by key. The ground vehicle field acts as the loaded flag, so if that
    /// lookup returns null, all eight lookups repeat on every Init.
    /// </summary>
    private void InitUnitTypes() {
        //only init once
        if (groundVehiclesType != null)
            return;

        MoldManager moldManager = MoldManager.Get();
        groundVehiclesType = moldManager.GetMold<UnitTypeMold>("vehicle");
        airVehiclesType = moldManager.GetMold<UnitTypeMold>("air");
        lightInfantryType = moldManager.GetMold<UnitTypeMold>("light_infantry");
        heavyInfantryType = moldManager.GetMold<UnitTypeMold>("heavy_infantry");
        basicDefensesType = moldManager.GetMold<UnitTypeMold>("basic_defense");
        advancedDefensesType = moldManager.GetMold<UnitTypeMold>("advanced_defense");
        airDefensesType = moldManager.GetMold<UnitTypeMold>("air_defense");
        experimentalDefensesType = moldManager.GetMold<UnitTypeMold>("experimental_defense");
    }

    /// <summary>
    /// Attached in OnEnable and removed in OnDisable. The args are cast directly to
    /// ProductionQueueEventArgs, and only UnitsProduced events refresh the count.
    /// </summary>
    private void OnProductionEvent(object sender, System.EventArgs e) {
        ProductionQueueEventArgs eventArgs = (ProductionQueueEventArgs)e;
        if (eventArgs.eventType == ProductionEventType.UnitsProduced) { 
            UpdateTotalUnits();
        }
    }

    /// <summary>
    /// With a positive capacity the value reads as count over capacity. For example, 1200 units in
    /// the city plus 300 in the bunker with a capacity of 2000 gives 1500 / 2000, each number
    /// passed through DisplayShortenedValue. With zero or negative capacity only the count is
    /// shown, formatted by CostUtils.LargeValueFormat. The method returns without changes when
    /// there is no current home, structure or level data.
    /// </summary>
    public void UpdateTotalUnits() {
        City city = Player.GetCurrentHome();
        if (city == null)
            return;
        if (structure == null) {
            LogUtils.LogError("UnitProductionPanel.UpdateTotalUnits() structure is null");
            return;

        }
        // Capacity comes from the data for the structure's current level.
        StructureLevel level = (StructureLevel)structure.GetLevelAt(structure.Level);
        if (level == null)
            return;
        int capacity = level.StaticUnitCapacity;
        // Both counts are taken for this structure's production queue, so the total covers only
        // units from that queue.
        long unit = city.GetUnitCountByQueue(structure.ProductionQueue);
        long bunker = city.GetBunkerUnitCountByQueue(structure.ProductionQueue);
        // Bunker units add to the same total as units in the city.
        long value = unit + bunker;
        if (capacity > 0) {
            totalUnitsValue.text = "<b>" + TextUtils.AddColorTags(TextUtils.DisplayShortenedValue(value) + " / " + TextUtils.DisplayShortenedValue(capacity), TextUtils.highlightedHex) + "</b>";
            totalUnitsLabel.text = GetTotalUnitsLabel();
        }
        else {
            totalUnitsValue.text = "<b>" + TextUtils.AddColorTags(CostUtils.LargeValueFormat(value), TextUtils.highlightedHex) + "</b>";
            totalUnitsLabel.text = GetTotalUnitsLabel();
        }
    }

    /// <summary>
    /// Picks the caption from the structure type, falling back to the generic total units text for
    /// any other type.
    /// </summary>
    string GetTotalUnitsLabel() {
        switch (structure.StructureType) {
            case StructureType.Barracks:
                return LanguageContext.GetScriptLanguageEntry(troop_production_troops_trained);
            case StructureType.Factory:
                return LanguageContext.GetScriptLanguageEntry(troop_production_vehicles_built);
            case StructureType.Wall:
                return LanguageContext.GetScriptLanguageEntry(troop_production_defenses_built);
            default:
                return LanguageContext.GetScriptLanguageEntry(troop_production_total_units);

        }
    }

    /// <summary>
    /// Wraps a single mold in a list so that single tabs and group tabs share the same
    /// list-building path.
    /// </summary>
    public void RebuildList(UnitTypeMold unitType) {
        RebuildList(new List<UnitTypeMold> { unitType });
    }

    /// <summary>
    /// The old panels are cleared and requiresRebuild is reset before the player check, so with no
    /// current player or controller the list is left empty. Units of all given types are gathered
    /// from the unit cache in list order, then one panel is created per unit.
    /// </summary>
    public void RebuildList(List<UnitTypeMold> unitTypes) {
        requiresRebuild = false;
        ClearList();

        Player player = Player.GetCurrentPlayer();
        if (player == null || player.Controller == null)
            return;

        List<Unit> units = new List<Unit>();
        UnitCache model = GameManager.Instance.InstanceManager.UnitCache;
        foreach (UnitTypeMold unitType in unitTypes) {
            // A null result is logged and skipped; an empty list simply adds nothing.
            List<Unit> result = model.GetUnitsByUnitType(unitType.subtype);
            if (result != null) {
                units.AddRange(result);
            }
            else {
                LogUtils.LogError("No units found for type [subtype=" + unitType.subtype + ", unitCache=" + model.GetStateLog() + "]");
            }
        }
        for (int i = 0; i < units.Count; i++) {
            Unit unit = units[i];
            GameObject objectPanel = CreateUnitPanel(unit);
            listObjects.Add(objectPanel);
        }
    }

    /// <summary>
    /// Instantiates the prefab, initialises its UnitPanel with the unit, and parents it under the
    /// scroll view with worldPositionStays false so it takes the layout's local coordinates.
    /// </summary>
    private GameObject CreateUnitPanel(Unit unit) {
        GameObject newObject = Instantiate(spawnableUnitPanel);
        UnitPanel panel = newObject.GetComponent<UnitPanel>();
        panel.Init(unit, unlearnTroopsInfoPanel);
        panel.transform.SetParent(scrollView, false);
        // The lambda captures this call's unit parameter, so each button keeps its own unit.
        panel.selectButton.onClick.AddListener(() => { OnClick(unit); });
        return newObject;
    }

    /// <summary>
    /// Opens the speed-up panel for the production queue of this structure in the current home, and
    /// does nothing when there is no home.
    /// </summary>
    private void OnSpeedUpButtonClick() {
        City city = Player.GetCurrentHome();
        if (city == null)
            return;

        UIController ui = UIController.GetUIController();
        ui.speedUpPanel.Init(city.GetProductionQueue(structure.ProductionQueue));
        ActivityManager.Show(ui.speedUpPanel, false);
    }

    /// <summary>
    /// Direct mold matches are checked first, then group membership for the specialized types. For
    /// example, lightInfantryType shows the light infantry tab panel, hides heavy and specialized
    /// infantry plus all vehicle and defense panels, then lists light infantry units. For a mold
    /// that matches no branch, no tab panel changes, but the list is still rebuilt for that mold.
    /// </summary>
    private void OnTabClick(UnitTypeMold unitTypeMold) {
        if (unitTypeMold == groundVehiclesType) {
            groundVehicleTabsPanel.SetActive(true);

            airVehicleTabsPanel.SetActive(false);
            specializedVehicleTabsPanel.SetActive(false);
            HideTroopTabs();
            HideDefenseTabs();
        } else if (unitTypeMold == airVehiclesType) {
            airVehicleTabsPanel.SetActive(true);

            groundVehicleTabsPanel.SetActive(false);
            specializedVehicleTabsPanel.SetActive(false);
            HideTroopTabs();
            HideDefenseTabs();
        } else if (UnitTypeGroup.SpecializedVehicles.IsUnitTypeInGroup(unitTypeMold.subtype)) {
            specializedVehicleTabsPanel.SetActive(true);

            airVehicleTabsPanel.SetActive(false);
            groundVehicleTabsPanel.SetActive(false);
            HideTroopTabs();
            HideDefenseTabs();
        } else if (unitTypeMold == lightInfantryType) {
            lightInfantryTabsPanel.SetActive(true);

            heavyInfantryTabsPanel.SetActive(false);
            specializedInfantryTabsPanel.SetActive(false);
            HideVehicleTabs();
            HideDefenseTabs();
        } else if (unitTypeMold == heavyInfantryType) {
            heavyInfantryTabsPanel.SetActive(true);

            lightInfantryTabsPanel.SetActive(false);
            specializedInfantryTabsPanel.SetActive(false);
            HideVehicleTabs();
            HideDefenseTabs();
        } else if (UnitTypeGroup.SpecializedInfantry.IsUnitTypeInGroup(unitTypeMold.subtype)) {
            specializedInfantryTabsPanel.SetActive(true);

            heavyInfantryTabsPanel.SetActive(false);
            lightInfantryTabsPanel.SetActive(false);
            HideVehicleTabs();
            HideDefenseTabs();
        } else if (unitTypeMold == basicDefensesType) {
            basicDefenseTabsPanel.SetActive(true);

            advancedDefenseTabsPanel.SetActive(false);
            airDefenseTabsPanel.SetActive(false);
            experimentalDefenseTabsPanel.SetActive(false);
            HideVehicleTabs();
            HideTroopTabs();
        } else if (unitTypeMold == advancedDefensesType) {
            advancedDefenseTabsPanel.SetActive(true);

            basicDefenseTabsPanel.SetActive(false);
            airDefenseTabsPanel.SetActive(false);
            experimentalDefenseTabsPanel.SetActive(false);
            HideVehicleTabs();
            HideTroopTabs();
        } else if (unitTypeMold == airDefensesType) {
            airDefenseTabsPanel.SetActive(true);

            basicDefenseTabsPanel.SetActive(false);
            advancedDefenseTabsPanel.SetActive(false);
            experimentalDefenseTabsPanel.SetActive(false);
            HideVehicleTabs();
            HideTroopTabs();
        } else if (unitTypeMold == experimentalDefensesType) {
            experimentalDefenseTabsPanel.SetActive(true);

            basicDefenseTabsPanel.SetActive(false);
            advancedDefenseTabsPanel.SetActive(false);
            airDefenseTabsPanel.SetActive(false);
            HideVehicleTabs();
            HideTroopTabs();
        }

        RebuildList(unitTypeMold);
    }

    /// <summary>
    /// Toggles the tab panels like the specialized infantry branch of OnTabClick, but lists every
    /// unit type in the group.
    /// </summary>
    private void OnSpecializedInfantryTabClick() {
        specializedInfantryTabsPanel.SetActive(true);

        heavyInfantryTabsPanel.SetActive(false);
        lightInfantryTabsPanel.SetActive(false);
        HideVehicleTabs();
        HideDefenseTabs();

        RebuildList(UnitTypeGroup.SpecializedInfantry.IncludedUnits);
    }

    /// <summary>
    /// Toggles the tab panels like the specialized vehicle branch of OnTabClick, but lists every
    /// unit type in the group.
    /// </summary>
    private void OnSpecializedVehiclesTabClick() {
        specializedVehicleTabsPanel.SetActive(true);

        airVehicleTabsPanel.SetActive(false);
        groundVehicleTabsPanel.SetActive(false);
        HideTroopTabs();
        HideDefenseTabs();

        RebuildList(UnitTypeGroup.SpecializedVehicles.IncludedUnits);
    }

    /// <summary>
    /// Defense queues open the defenses overview, and all other queue types open the unit overview;
    /// each is initialised with the queue type first.
    /// </summary>
    public void OnTroopInfoClick() {

        ProductionQueueType queueType = structure.ProductionQueue.GetProductionQueueType();

        if (queueType == ProductionQueueType.Defense) {
            defensesOverviewPanel.Init(queueType);
            ActivityManager.Show(defensesOverviewPanel, PanelType.Default, false);
        }
        else {
            unitOverviewPanel.Init(queueType);
            ActivityManager.Show(unitOverviewPanel, PanelType.Default, false);
        }
    }

    /// <summary>
    /// Each hide helper turns off one whole group, so OnTabClick can show one panel in its own
    /// group and clear the other two groups.
    /// </summary>
    private void HideVehicleTabs() {
        airVehicleTabsPanel.SetActive(false);
        groundVehicleTabsPanel.SetActive(false);
        specializedVehicleTabsPanel.SetActive(false);
    }

    private void HideDefenseTabs() {
        basicDefenseTabsPanel.SetActive(false);
        advancedDefenseTabsPanel.SetActive(false);
        airDefenseTabsPanel.SetActive(false);
        experimentalDefenseTabsPanel.SetActive(false);
    }

    private void HideTroopTabs() {
        lightInfantryTabsPanel.SetActive(false);
        heavyInfantryTabsPanel.SetActive(false);
        specializedInfantryTabsPanel.SetActive(false);
    }

    /// <summary>
    /// Fills the troop building panel with this structure and unit, then shows it.
    /// </summary>
    public void OnClick(Unit unit) {
        troopBuildingPanel.PopulatePanel(structure, unit);
        ActivityManager.Show(troopBuildingPanel, false);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the old panels can stay in the scroll view
    /// until then while the new ones are added.
    /// </summary>
    private void ClearList() {

        for (int i = 0; i < listObjects.Count; i++) {
            Destroy(listObjects[i]);
        }
        listObjects.Clear();
    }

    public override bool BlockInput() {
        return true;
    }

    /// <summary>
    /// Only OnEnable checks the flag, so this affects the next enable, not a panel that is already
    /// showing.
    /// </summary>
    public void FlagForRebuild() {
        requiresRebuild = true;
    }

    /// <summary>
    /// Refreshes the count and subscribes to production events. When a rebuild is pending, it opens
    /// the default tab for the panel type: light infantry for troops, ground vehicles for vehicles
    /// and basic defenses for walls. The tutorial event fires last, after the list is rebuilt, so
    /// GetUnitGameObjectList returns the new panels.
    /// </summary>
    public void OnEnable() {
        UpdateTotalUnits();
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null) { 
            playerEvents.UnitProductionEvent += OnProductionEvent;
        }

        if (requiresRebuild) {
            switch (panelType) {
                case UnitProductionPanelType.Troops:
                    OnTabClick(lightInfantryType);
                    break;
                case UnitProductionPanelType.Vehicles:
                    OnTabClick(groundVehiclesType);
                    break;
                case UnitProductionPanelType.Walls:
                    OnTabClick(basicDefensesType);
                    break;
            }
        }
        PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, true));
    }

    /// <summary>
    /// Unsubscribes so a hidden panel stops updating its count, then clears requiresRebuild. A
    /// later enable therefore keeps the existing list unless Init or FlagForRebuild runs first.
    /// </summary>
    public void OnDisable() {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null) {
            playerEvents.UnitProductionEvent -= OnProductionEvent;
        }
        PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, false));
        requiresRebuild = false;
    }

    public void OnCloseButton() {
        ActivityManager.Close(true);
    }
}
