using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info panel for the satellite uplink. It shows the radar level and scan range from the player's
/// stats and opens the scanner's extended info.
/// </summary>
public class BuildingInfoSatellite : BuildingInfoBaseClass
{
    /// <summary>
    /// The radar information
    /// </summary>
    public Text radarLevelValue;

    public Text scanningDistanceValue;
    
    public Text satelliteStatusText;
    public Text scanningCooldownText;
    public Slider scanningCooldownSlider;
    public Text scanningCooldownTimeRemaining;
     public Text remainingText;
    public Button speedUpButton;
    public Button scannerInfoButton;
    public GameObject extendedInfoScannerPanel;

    void Start()
    {
        // Registered once in Start, so repopulating the panel does not add duplicate listeners.
        scannerInfoButton.onClick.AddListener(OpenScannerExtendedInfo);
    }

    /// <summary>
    /// Our satellite info needs are different so we override here
    /// </summary>
    /// <param name="structure">The extended info panel needs a structure</param>
    public override void PopulateInfoPanel(Structure structure)
    {
        base.PopulateInfoPanel(structure);
        // need to know who are we as a player to get accurate information
        Player player = Player.GetCurrentPlayer();


        // Show parameters about radar
        Stat stat = player.CalculateStat("radar_level");
        // The stat values are truncated to whole numbers for display.
        int radarLevel = (int) stat.Value;
        string radarLevelText = ((long)radarLevel).LargeValueFormat();
        radarLevelValue.text = radarLevelText;

        stat = player.CalculateStat("scan_range");
        int scanningRange = (int) stat.Value;
        string scanningRangeText = ((long)scanningRange).LargeValueFormat() + " " +
                                   LanguageContext.GetScriptLanguageEntry("sectors_text");
        this.scanningDistanceValue.text = scanningRangeText;
        
        // The scanning cooldown elements are hidden for now.
        satelliteStatusText.gameObject.SetActive(false);
        remainingText.gameObject.SetActive(false);
        scanningCooldownText.gameObject.SetActive(false);
        scanningCooldownSlider.gameObject.SetActive(false);
        scanningCooldownTimeRemaining.text = string.Empty;
        // Assigning null to the event replaces the speed-up button's click event, so that button
        // has no listeners after this runs.
        speedUpButton.onClick = null;
    }

    /// <summary>
    /// Open the structure's extended info panel.
    /// </summary>
    private void OpenScannerExtendedInfo()
    {
        // Get the structure
        Structure structure = Player.GetCurrentHome().GetStructureByBuildingType(StructureType.SatelliteUplink);
        // Without a satellite uplink in the home city, the button does nothing.
        if (structure == null)
        {
            return;
        }

        UIController uiController = UIController.GetUIController();

        // Get the structure inspector.
        GameObject extendedInfoGameObject = uiController.extendedInfoContainer.GetObject(extendedInfoScannerPanel);
        ExtendedInfoPanelStructure infoPanel =
            extendedInfoGameObject.GetComponent<ExtendedInfoPanelStructure>();

        // Stops if the pooled object lacks an ExtendedInfoPanelStructure component rather than
        // calling a null panel.
        if (infoPanel == null)
        {
            Debug.Log("Error cant find valid script for extended info panel");
            return;
        }
        
        // Populate the structure's info.
        infoPanel.PopulateInfoPanel(structure, structure.GetMold());

        // Only allow this in the History Stack view (on top).
        ActivityManager.Show(infoPanel, PanelType.HistoryStack, false);
    }
}
