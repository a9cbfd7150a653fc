/*
 * Lists capacity rows for the home city in a fixed order. It shows training capacity summed over
 * barracks, factory and wall structures, the wall's static unit capacity, and the total medical
 * bay capacity. Each figure becomes a stat row through AddElement, and Init clears previously
 * spawned rows first.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;

public class FacilityOverviewCapacityPanel : WindowPanel
{
    public RectTransform scrollviewTransform;
    public GameObject scrollingElement;
    private List<GameObject> scrollElements = new List<GameObject>();

    [Translate("Barracks Training Capacity")]
    public const string barracksTrainingCapacity = "facility_overview_barracks_training_capacity";

    [Translate("Factory Production Capacity")]
    public const string factoryProductionCapacity = "facility_overview_factory_production_capacity";

    [Translate("Walls Production Capacity")]
    public const string wallsProductionCapacity = "facility_overview_walls_production_capacity";

    [Translate("Walls Total Capacity")]
    public const string wallsTotalCapacity = "facility_overview_walls_total_capacity";

    [Translate("Total Medical Capacity")]
    public const string hospitalTotalCapacity = "facility_overview_hospital_total_capacity";

    public void Init()
    {
        UnityUtils.ClearGameObjectList(scrollElements);

        Player player = Player.GetCurrentPlayer();

        City home = player.GetHome();

        // barracks
        StructureTrainingCapacity(home, StructureType.Barracks);
        
        // factory
        StructureTrainingCapacity(home, StructureType.Factory);

        // wall
        StructureTrainingCapacity(home, StructureType.Wall);
        // The static wall capacity row follows the wall production row.
        WallStaticCapacity(home);

        // hospital
        HospitalCapacity(player);
    }

    private void WallStaticCapacity(City home)
    {
        // Reads a single wall structure and casts its current level to StructureLevel to get the
        // static capacity.
        Structure wall = home.GetStructureByBuildingType(StructureType.Wall);
        StructureLevel currentLevel = (StructureLevel) wall.GetCurrentLevel();
        int staticCapacity = currentLevel.StaticUnitCapacity;

        AddElement(LanguageContext.GetScriptLanguageEntry(wallsTotalCapacity), staticCapacity);
    }

    /// <summary>
    /// Sums ProductionUnitCapacity over every structure of the given type. For example, two
    /// barracks with 50 and 80 give 130. A type with no structures gives 0.
    /// </summary>
    private void StructureTrainingCapacity(City home, StructureType structureType)
    {
        List<Structure> structures = null;
        
        structures = home.GetStructureListByBuildingType(structureType);

        int capacity = 0;

        for(int i=0; i<structures.Count; i++)
        {
            StructureLevel structureLevel = (StructureLevel) structures[i].GetCurrentLevel();
            capacity += structureLevel.ProductionUnitCapacity;
        }

        string nameTag = null;

        // Any type other than Barracks or Factory is labeled as walls production.
        if(structureType == StructureType.Barracks)
        {
            nameTag = barracksTrainingCapacity;
        }
        else if(structureType == StructureType.Factory)
        {
            nameTag = factoryProductionCapacity;
        }
        else
        {
            nameTag = wallsProductionCapacity;
        }

        AddElement(LanguageContext.GetScriptLanguageEntry(nameTag), capacity);
    }

    private void HospitalCapacity(Player player)
    {
        List<Structure> structures = null;
        structures= player.GetHome().GetStructureListByBuildingType(StructureType.MedicalBay);

        int capacity = 0;
        for(int i=0; i<structures.Count; i++)
        {
            // Medical capacity comes from each structure's GetUnitCapacity with the player, rather
            // than from a level field.
            capacity += structures[i].GetUnitCapacity(player);
        }

        AddElement(LanguageContext.GetScriptLanguageEntry(hospitalTotalCapacity), capacity);
    }

    /// <summary>
    /// Uses the plain name-and-value Init overload, so no stat tag is resolved and the integer is
    /// shown as-is.
    /// </summary>
    private void AddElement(string name, int value)
    {
        GameObject element = UnityUtils.InstantiateFromPrefab(scrollingElement, scrollviewTransform);
        ComponentPanelFacilityOverviewStat statRow = element.GetComponent<ComponentPanelFacilityOverviewStat>();
        scrollElements.Add(element);
        statRow.Init(name, value);
    }

    public void ClosePanelOnClick()
    {
        ActivityManager.Close(true);
    }

    public void BackPanelOnClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
