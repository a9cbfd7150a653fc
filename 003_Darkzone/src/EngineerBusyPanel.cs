using BelsaNex.ClientUnity.Activity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the UI references for the panel shown when every engineer is busy. Going back closes it
/// through ActivityManager.
/// </summary>
public class EngineerBusyPanel : MonoBehaviour {

    // Shows the name and existing level of the structure in construction.
    public Text currentBuildingNameAndLevel;

    // Shows the time remaining until the upgrade is done.
    public Text timeRemainingText;

    // Icon of the structure in construction
    public Image inProgressBuilding;

    // Fills up as the upgrade advances.
    public Slider progressSlider;

    // Informs the player that all engineers are busy. 
    public Text informationText;

    /// <summary>
    /// Wired to the back button, this pops the current activity off the stack.
    /// </summary>
    public void OnBackButton()
    {
        ActivityManager.Back();
    }

    public void activateEngineerBusyPanel(string buildingName, string buildingLevel, int TimeRemaining)
    {
        
    }

    public void OpenSpeedUpPanel()
    {

    }

}
