/*
 * A window that a region button on the HUD opens and closes. A click while the panel is inactive
 * starts it as a new activity and sets the region HUD's ButtonManager to WindowOpen. A click while
 * it is active closes the top activity and sets the manager to WindowClose.
 */
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;

using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.UI;

using MeltaTro.Scene;

public class TempRegionPanel : WindowPanel
{
    public Transform spawnableArea;

    public GameObject spawnableComponent;

    public void OnRegionButtonClick()
    {
        ButtonManager buttonManager = UIController.GetUIController().mainHudPanel.GetCurrentHUD().regionHUDPanel.gameObject.GetComponent<ButtonManager>();
        // isActiveAndEnabled is false both when the object is inactive and when this component is
        // disabled.
        if (!isActiveAndEnabled)
        {
            ActivityManager.NewActivity(this);
            buttonManager.buttonType = ButtonManager.ButtonType.WindowOpen;
        }
        else if (isActiveAndEnabled)
        {
            ActivityManager.Close(true);
            buttonManager.buttonType = ButtonManager.ButtonType.WindowClose;
        }
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    public void OnCloseButton()
    {
        ActivityManager.Close(true);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
