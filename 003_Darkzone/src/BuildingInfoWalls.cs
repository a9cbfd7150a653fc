using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class BuildingInfoWalls : BuildingInfoBaseClass
{
    /// <summary>
    /// The human readable version of the reinforceability of a building
    /// </summary>
    public Text defenseCapacity;
    
    /// <summary>
    /// The human readable version of the defense attack bonus of a wall structure.
    /// </summary>
    public Text wallDefenseBonus;
    
    /// <summary>
    /// The status of the wall regarding defense unit production status.
    /// </summary>
    public Text defenseStatusText;
    public Text defenseProductionQueueText;
    public Slider defenseSlider;
    public Text defenseProductionTimeRemaining;
    public Text remainingText;
    public Button speedUpButton;
    public GameObject progressDialObject;
    public Text wallStatusLabel;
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
        int capacity = structureLevel.StaticUnitCapacity;
        string capacityString = ((long)capacity).LargeValueFormat();
        
        // Place it in the proper tag
        defenseCapacity.text = capacityString;
        
        //
        // ==========================================================
        // handle attack bonus
        Stat attackBonus = structure.GetStat("basic_defense_attack_modifier");
        // A missing basic_defense_attack_modifier stat shows a zero bonus.
        double attackbonusMod = attackBonus?.Modifier ?? 0;
        
        // get the bonus string
        string attackBonusString = CostUtils.DisplayModifierAsSignedPercentage(attackbonusMod);
        
        // Place it in the proper tag
        wallDefenseBonus.text = attackBonusString;
        
        //
        // ****************************************************************
        // handle left side displays/indicators
        //
        defenseStatusText.text = "Idle";
        // The production-queue elements are always hidden, and the speed-up button loses its click
        // event.
        defenseProductionQueueText.gameObject.SetActive(false);
        remainingText.gameObject.SetActive(false);
        defenseProductionTimeRemaining.gameObject.SetActive(false);
        defenseSlider.gameObject.SetActive(false);
        speedUpButton.onClick = null;
        speedUpButton.gameObject.SetActive(false);
        progressDialObject.SetActive(false);
        wallStatusLabel.enabled = false;
        defenseStatusText.enabled = false;
    }      
   
}
