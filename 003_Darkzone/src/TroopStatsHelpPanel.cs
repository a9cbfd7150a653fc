/*
 * Shows a help window about troop stats in which Init picks which groups of child objects are
 * visible. The unit group is the speed, load, unit intro and unit table objects, and the defense
 * group is the defense intro and defense table. Units shows only the unit group, Defenses shows
 * only the defense group, and All shows both. The close button's listener is added on enable and
 * removed on disable, and closing steps back through the activity manager.
 */
using MeltaTro.Localization;
using UnityEngine;
using UnityEngine.UI;

//Panel that displays information on troop stats
public class TroopStatsHelpPanel : WindowPanel
{
    public enum StatsPanelType
    {
        Units, Defenses, All
    }

    public Button closeButton;
    public GameObject speedPanel;
    public GameObject loadPanel;
    public GameObject unitIntro;
    public GameObject unitsTable;
    public GameObject defensesIntro;
    public GameObject defensesTable;
    
    void OnCloseButtonClick()
    {
        BelsaNex.ClientUnity.Activity.ActivityManager.Back();
    }

    public void Init(StatsPanelType panelType)
    {
        switch (panelType)
        {
            case StatsPanelType.Units:
                ToggleDefenses(true);
                ToggleUnits(false);
                break;

            case StatsPanelType.Defenses:
                ToggleDefenses(false);
                ToggleUnits(true);
                break;

            case StatsPanelType.All:
                ToggleDefenses(true);
                ToggleUnits(true);
                break;
        }
    }

    /// <summary>
    /// Switches the speed, load, unit intro and unit table objects together, and Init shows these
    /// for the Units and All cases.
    /// </summary>
    void ToggleDefenses(bool showElements)
    {
        speedPanel.SetActive(showElements);
        loadPanel.SetActive(showElements);
        unitIntro.SetActive(showElements);
        unitsTable.SetActive(showElements);
    }

    /// <summary>
    /// Switches the defense intro and defense table, and Init shows these for the Defenses and All
    /// cases.
    /// </summary>
    void ToggleUnits(bool showElements)
    {
        defensesIntro.SetActive(showElements);
        defensesTable.SetActive(showElements);
    }

    public void OnEnable()
    {
        closeButton.onClick.AddListener(OnCloseButtonClick);
    }

    public void OnDisable()
    {
        closeButton.onClick.RemoveListener(OnCloseButtonClick);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
