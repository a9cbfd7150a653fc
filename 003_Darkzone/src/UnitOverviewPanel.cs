/*
 * Shows an overview window for one production queue type. The window has a header, a summary row
 * that totals facility, deployed and bunkered troops over every unit of that queue, and a scroll
 * list with one row per unit. On the first Init, unit molds for the defense, infantry and vehicle
 * queues are filtered once and cached for later calls. Each Init first clears the rows it tracked
 * from the previous call, then builds new rows with alternating even and odd colors.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

//Script for the window displaying how many units you have in total, with respect to the original unit queue
public class UnitOverviewPanel : WindowPanel
{
    public Text panelHeader;
    public Text totalUnitsLabel;
    public Text inFacilityValue;
    public Text deployedValue;
    public Text inBunkerValue;

    [Translate("Vehicle Overview")]
    public const string vehicleOverviewLabel = "unit_overview_vehicle_overview";

    [Translate("Infantry Overview")]
    public const string infantryOverviewLabel = "unit_overview_infantry_overview";

    [Translate("Defense Overview")]
    public const string defenseOverviewLabel = "unit_overview_defense_overview";

    [Translate("Total Vehicles")]
    public const string totalVehiclesLabel = "unit_overview_total_vehicles";

    [Translate("Total Infantry")]
    public const string totalInfantryLabel = "unit_overview_total_infantry";

    [Translate("Total Defenses")]
    public const string totalDefensesLabel = "unit_overview_total_defenses";

    public GameObject unitListComponent;
    public GameObject scrollview;

    /// <summary>
    /// Rows made by Init, kept so the next Init can clear them before building again.
    /// </summary>
    private List<GameObject> scrollElements = new List<GameObject>();
    private List<UnitMold> defenseUnits = new List<UnitMold>();
    private List<UnitMold> infantryUnits = new List<UnitMold>();
    private List<UnitMold> vehicleUnits = new List<UnitMold>();
    /// <summary>
    /// Set once the first Init has built the three mold lists, so later Init calls reuse the cached
    /// lists instead of filtering molds again.
    /// </summary>
    private bool unitListsGenerated = false;

    public void Init(ProductionQueueType queueType)
    {
        UnityUtils.ClearGameObjectList(scrollElements);

        if (!unitListsGenerated)
        {
            defenseUnits = GetUnitMolds(ProductionQueueType.Defense);
            infantryUnits = GetUnitMolds(ProductionQueueType.Infantry);
            vehicleUnits = GetUnitMolds(ProductionQueueType.Vehicle);
            unitListsGenerated = true;
        }

        panelHeader.text = GetPanelHeader(queueType);

        HandleListMainElement(queueType);

        // Rows alternate starting with the even color: row 1 is even, row 2 odd, row 3 even.
        bool isEven = true;
        var theList = GetValidQueueUnitList(queueType);
        foreach (UnitMold current in theList)
        {
            // Each row is instantiated from the unitListComponent prefab under the scroll view,
            // and the prefab has to carry a UnitOverviewComponent.
            GameObject currentBtnGO = UnityUtils.Instantiate2D(unitListComponent, scrollview);
            UnitOverviewComponent currentBtnComponent = currentBtnGO.GetComponent<UnitOverviewComponent>();
            scrollElements.Add(currentBtnGO);

            var rowColor = isEven ? TextUtils.evenColor : TextUtils.oddColor;
            currentBtnComponent.Init(current, rowColor);

            isEven = !isEven;
        }
    }


    /// <summary>
    /// Returns an empty string for any queue type other than vehicle, infantry or defense.
    /// </summary>
    string GetPanelHeader(ProductionQueueType queueType)
    {
        switch (queueType)
        {
            case ProductionQueueType.Vehicle:
                return BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(vehicleOverviewLabel);
            case ProductionQueueType.Infantry:
                return BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(infantryOverviewLabel);
            case ProductionQueueType.Defense:
                return BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(defenseOverviewLabel);
        }

        return String.Empty;
    }

    string GetMainElementLabel(ProductionQueueType queueType)
    {
        switch (queueType)
        {
            case ProductionQueueType.Vehicle:
                return BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(totalVehiclesLabel);
            case ProductionQueueType.Infantry:
                return BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(totalInfantryLabel);
            case ProductionQueueType.Defense:
                return BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(totalDefensesLabel);
        }

        return String.Empty;
    }

    /// <summary>
    /// Sums troop counts over the same cached list the rows use, so each total equals the sum of
    /// the rows. The deployed and bunker totals are only computed when their labels are assigned.
    /// For example, two units with 100 and 250 troops in the facility give a facility label of 350
    /// in large-value format.
    /// </summary>
    void HandleListMainElement(ProductionQueueType queueType)
    {
        totalUnitsLabel.text = GetMainElementLabel(queueType);

        var unitMolds = GetValidQueueUnitList(queueType);

        long facilityTotal = 0;
        foreach (var mold in unitMolds)
        {
            facilityTotal += UnitUtils.GetFacilityTroops(mold.subtype);
        }

        inFacilityValue.text = CostUtils.LargeValueFormat(facilityTotal);

        if (deployedValue != null)
        {
            long deployedTotal = 0;
            foreach (var mold in unitMolds)
            {
                deployedTotal += UnitUtils.GetDeployedTroops(mold.subtype);
            }
            deployedValue.text = CostUtils.LargeValueFormat(deployedTotal);
        }

        if (inBunkerValue != null)
        {
            long bunkerTotal = 0;
            foreach (var mold in unitMolds)
            {
                bunkerTotal += UnitUtils.GetBunkeredTroops(mold.subtype);
            }
            inBunkerValue.text = CostUtils.LargeValueFormat(bunkerTotal);
        }
    }

    /// <summary>
    /// Any queue type other than defense or infantry, hospital included, falls back to the vehicle
    /// list.
    /// </summary>
    List<UnitMold> GetValidQueueUnitList(ProductionQueueType queueType)
    {
        switch (queueType)
        {
            case ProductionQueueType.Defense:
                return defenseUnits;
            case ProductionQueueType.Infantry:
                return infantryUnits;
        }

        return vehicleUnits;
    }

    /// <summary>
    /// Keeps a unit mold when it belongs to the queue's normal unit type group, or to its
    /// specialised group when the queue has one. A null specialised group means only the normal
    /// group is checked. Molds stay in the order the mold manager returns them.
    /// </summary>
    List<UnitMold> GetUnitMolds(ProductionQueueType queueType)
    {
        MoldManager moldManager = MoldManager.Get();
        List<UnitMold> unitMolds = moldManager.GetMolds<UnitMold>();

        UnitTypeGroup validUnitTypes = EnumUtils.GetValidProductionQueueUnitTypes(queueType);
        UnitTypeGroup validSpecialisedUnits = EnumUtils.GetValidProductionQueueSpecialisedUnitTypes(queueType);

        List<UnitMold> relevantUnitMolds = new List<UnitMold>();
        foreach (UnitMold unitMold in unitMolds)
        {
            if (UnitTypeGroup.IsUnitInGroup(unitMold, validUnitTypes)
                || (validSpecialisedUnits != null && UnitTypeGroup.IsUnitInGroup(unitMold, validSpecialisedUnits)))
            {
                relevantUnitMolds.Add(unitMold);
            }
        }

        return relevantUnitMolds;
    }

    public void OnCloseButton()
    {
        BelsaNex.ClientUnity.Activity.ActivityManager.Close(true);
    }

    public void OnBackButton()
    {
        BelsaNex.ClientUnity.Activity.ActivityManager.Back(true);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
