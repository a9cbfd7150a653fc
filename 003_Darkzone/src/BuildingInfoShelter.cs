using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class BuildingInfoShelter : BuildingInfoBaseClass
{
    /// <summary>
    /// Text field that shows how many units the shelter has.
    /// </summary>
    public Text unitCapacity;

    /// <summary>
    /// Text tag that defines "units" when used in format strings and in the shelter UI.
    /// </summary>
    [Translate("Units")]
    public const string shelterUnits = "shelter_units";

    //
    //*********************************************************************
    //*  * Functions that override functions from parent class
    //*********************************************************************

    /// <summary>
    /// Showing unit capacity this building
    /// </summary>
    public override void PopulateInfoPanel(Structure structure)
    {
        // Bring up base class's common elements
        base.PopulateInfoPanel(structure);

        //
        // Handle some site specific items
        //    
        Player player = Player.GetCurrentPlayer();

        // The capacity comes from the shelter in the player's home city, not from the structure
        // argument.
        Structure shelter = player.GetHome().GetStructureByBuildingType(StructureType.Shelter);
        int unitCapacity = shelter.GetUnitCapacity(player);
        this.unitCapacity.text =
            ((long)unitCapacity).LargeValueFormat() + " " + LanguageContext.GetScriptLanguageEntry(shelterUnits);
    }
}
