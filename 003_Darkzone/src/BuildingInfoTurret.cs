using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class BuildingInfoTurret : BuildingInfoBaseClass
{
    /// <summary>
    /// The attack value of the turret.
    /// </summary>
    public Text attackValue;
    
    /// <summary>
    /// The defense value of the turret.
    /// </summary>
    public Text defenseValue;
    
    /// <summary>
    /// The status of the turret regarding repair status, and the remaining time before it is repaired.
    /// </summary>
    public Text turretBatteryStatusText;
    public Slider turretBatterySlider;
    public Text turretBatteryRepairTimeRemaining;
    public Text remaingingText;
    public Button speedUpButton;
    public GameObject progressDialObject;
    public Text turretStatusLabel;
    /// <summary>
    /// Functions that override functions from parent class
    /// </summary>
    public override void PopulateInfoPanel(Structure structure)
    {
        // Bring up base class's common elements
        base.PopulateInfoPanel(structure);

        //
        // Attack value of the turret
        StructureLevel structureLevel = (StructureLevel)structure.GetCurrentLevel();
        // Only attack is filled in; defenseValue is left as it is.
        int attackAmount = structureLevel.GetAttack();
        string attackValueAmountFormatted = CostUtils.LargeValueFormat(attackAmount);
        attackValue.text = attackValueAmountFormatted;
   
        
        //
        // Hide the battery status elements (not using them for now)
        turretBatteryStatusText.enabled = false;
        // The battery and repair elements are hidden every time the panel is populated.
        turretBatteryRepairTimeRemaining.enabled = false;
        remaingingText.enabled = false;
        turretBatterySlider.gameObject.SetActive(false);
        speedUpButton.gameObject.SetActive(false);
        progressDialObject.SetActive(false);
        turretStatusLabel.enabled = false;
    }      
}
