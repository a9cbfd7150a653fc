using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info panel for supply depots, showing per-level storage and protection plus the city-wide
/// totals.
/// </summary>
public class BuildingInfoSupplyDepot : BuildingInfoBaseClass
{
    /// <summary>
    /// The resource storage of the city and per supply depot level.
    /// </summary>
    public Text resourceStorageValue;
    
    /// <summary>
    /// The resource protection of the city and per supply depot level.
    /// </summary>
    public Text resourceProtectionValue;
    
    /// <summary>
    /// The total city facility protection for this particular resource type. So essentially
    /// how much facility protection this resource has on the whole.
    /// </summary>
    public Text totalFacilityProtectionValue;
    
    /// <summary>
    /// The total city facility storage for this particular resource type. So essentially
    /// how much facility storage this resource has on the whole.
    /// </summary>
    public Text totalFacilityStorageValue; 
    
    /// <summary>
    /// A text tag for formatted text that states the amount per supply depot.
    /// IE: {0} each
    /// </summary>
    [Translate("{0} each")]
    public const string eachTag = "building_info_supply_depot_each";
    
    /// <summary>
    /// Functions that override functions from parent class
    /// </summary>
    public override void PopulateInfoPanel(Structure structure)
    {
        // Bring up base class's common elements
        base.PopulateInfoPanel(structure);

        // get the format text for each
        string formatString = LanguageContext.GetScriptLanguageEntry( eachTag);
        //
        // Handing resource storage 
        //
        StructureLevel structureLevel = (StructureLevel)structure.GetCurrentLevel();
        // get the resource storage
        List<Currency> storage = structureLevel.Storage;
        // Only the first storage entry is shown, and an empty list shows 0.
        long resourceStorageAmount = (structureLevel.Storage.Count != 0) ? storage[0].Quantity : 0; ;
        // get the formatted version
        string resourceStorageAmountFormatted = CostUtils.LargeValueFormat(resourceStorageAmount);
        resourceStorageValue.text = string.Format(formatString, resourceStorageAmountFormatted);
        //
        // Handling resource protection count
        //
        List<Currency> protection = structureLevel.Protection;
        long resourceProtectionAmount = (structureLevel.Protection.Count != 0) ? protection[0].Quantity : 0;
        // get the formatted version
        string resourceProtectionAmountFormatted = CostUtils.LargeValueFormat(resourceProtectionAmount);
        resourceProtectionValue.text = string.Format(formatString, resourceProtectionAmountFormatted);

        //
        // Handing resource storage 
        //
        long totalFacilityStorageAmount =  structure.City.GetCurrencyLimit(EnumUtils.GetCurrencyKey(CurrencyType.Food)  );
        // get the formatted version
        string totalFacilityStorageAmountFormatted = CostUtils.LargeValueFormat(totalFacilityStorageAmount);
        // The city-wide totals are read for Food only and use the same "{0} each" format.
        totalFacilityStorageValue.text = string.Format(formatString, totalFacilityStorageAmountFormatted);
        //
        // Handling resource protection count
        //
        long totalFacilityProtectionAmount =  structure.City.GetProtectionLimit(EnumUtils.GetCurrencyKey(CurrencyType.Food)  );
        // get the formatted version
        string totalFacilityProtectionAmountFormatted = CostUtils.LargeValueFormat(totalFacilityProtectionAmount);
        totalFacilityProtectionValue.text = string.Format(formatString, totalFacilityProtectionAmountFormatted);
      
    }
}
