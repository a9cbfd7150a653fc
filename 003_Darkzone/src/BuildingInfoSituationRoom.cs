using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class BuildingInfoSituationRoom : BuildingInfoBaseClass
{
    // Public variables offered by this class
    
    /// <summary>
    /// Text field that shows how many units can be in the rally.
    /// </summary>
    public Text rallyCapacityValue;
    
    
    public override void PopulateInfoPanel(Structure structure)
    {
        // Bring up base class's common elements
        base.PopulateInfoPanel(structure);
        //
        // find out the capacity of the rally 
    
        Stat stat = structure.GetStat("rally_capacity");
        
        // A structure without a rally_capacity stat shows 0.
        int capacity = (stat != null) ? (int) stat.Value : 0;

        // This reuses the airstrip deployment-capacity text entry as its format.
        string rallyCapacity = string.Format(LanguageContext.GetScriptLanguageEntry("building_info_airstrip_deployment_capacity"), ((long)capacity).LargeValueFormat() );
        rallyCapacityValue.text = rallyCapacity;

    }
}
