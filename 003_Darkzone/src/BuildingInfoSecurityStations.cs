using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info panel for security stations, showing the level's unit capacity.
/// </summary>
public class BuildingInfoSecurityStations : BuildingInfoBaseClass
{
    /// <summary>
    /// The human readable version of the reinforceability of a building
    /// </summary>
    public Text reinforcementCapacity;
    
    public Text troopsHousedValue;
    public Slider troopHousedSlider;

    /// <summary>
    /// A text tag for format text that shows how much unit capacity there this building.
    /// </summary>
    [Translate("{0} units")]
    public const string reinforcementCapacityTag = "building_info_security_station_reinforcement_capacity";
    //
    //
    //*********************************************************************
    //*  * Functions that override functions from parent class
    //*********************************************************************
    /// <summary>
    /// Populates the information pane with information about this particular structure.
    /// </summary>
    /// <param name="structure">The structure for which to show information.</param>
    public override void PopulateInfoPanel(Structure structure)
    {
        // Bring up base class's common elements
        base.PopulateInfoPanel(structure);

        // Stats for this panel
        
        // Get the level information for the data
        StructureLevel structureLevel = (StructureLevel)structure.GetCurrentLevel();

        // get the capacity string
        int capacity = structureLevel.UnitCapacity;
        
        reinforcementCapacity.text = string.Format(LanguageContext.GetScriptLanguageEntry(reinforcementCapacityTag),
            ((long)capacity).LargeValueFormat());

     
        string capacityFormatted = ((long)capacity).LargeValueFormat();
        
        // The housed count is always shown as 0, and the slider is computed from 0 out of the
        // capacity.
        troopsHousedValue.text = "0 / " + capacityFormatted;
        troopHousedSlider.value = CostUtils.UpdateSlider(0, capacity);
    }      
}
