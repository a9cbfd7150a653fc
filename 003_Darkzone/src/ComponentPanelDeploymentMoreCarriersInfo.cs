/*
 * Shows the airstrip button only when the current home has an Airstrip structure, checked again
 * each time the object is enabled. A click opens the HUD's hangar bay panel when a UI controller
 * exists.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelDeploymentMoreCarriersInfo : MonoBehaviour
{
    public Button airstripButton;

    void Start()
    {
        airstripButton.onClick.AddListener(OnHangarButtonClick);
    }
    
    /// <summary>
    /// Runs on every enable, so the button's visibility follows the home's structures each time
    /// this info is shown.
    /// </summary>
    public void OnEnable()
    {
        City currentHome = Player.GetCurrentHome();
        bool hasAirstrip = currentHome.HasStructure(StructureType.Airstrip);
        airstripButton.gameObject.SetActive(hasAirstrip);
    }
    
    public void OnHangarButtonClick()
    {
        UIController controller = UIController.GetUIController();

        if (controller != null)
        {
            controller.mainHudPanel.hangarBayPanel.Init();
            ActivityManager.Show(controller.mainHudPanel.hangarBayPanel, false);
        }
    }
}
