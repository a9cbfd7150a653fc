/*
 * Window shown while a mothership is contested. It passes the mothership and grid data to the
 * embedded contenders panel and offers an info popup and a close button. BlockInput returns true,
 * so input behind the window is blocked.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class WonderContestedPanel : WindowPanel
{
	public WonderContendersPanel panel;
	public Button infoButton;

	public void Init(Location mothership, RealmGridData gridData)
	{
		panel.Init(mothership, gridData);
	}

	public void OnInfoClick()
	{
		UIController uiController = UIController.GetUIController();
		if (uiController == null)
		{
			return;
		}
        // The state info panel is fetched from the wonder panel container and opened as a popup
        // with the Contested status; if it lacks the component, only a warning is logged.
        GameObject panelObject = uiController.wonderPanelContainer.GetObject(uiController.wonderPanelContainer.wonderStateInfoPanel);
		WonderStateInfoPanel panel = panelObject.GetComponent<WonderStateInfoPanel>();
		if (panel != null)
		{
			panel.Init(MothershipStatusType.Contested);
			ActivityManager.Show(panel, PanelType.POPUP);
		}
		else
		{
			LogUtils.LogWarning("Unable to show info panel");
		}
	}

	public void OnCloseClick()
	{
		// The close argument is true here, unlike the false used when the contenders panel
		// switches to the mothership panel.
		ActivityManager.Close(true);
	}

	public override bool BlockInput()
	{
		return true;
	}
}
