/*
 * Shows a blocking tutorial panel that sends the player to account linking. If another activity is
 * running, Show waits by hooking OnActivityEnded to LastActivityEnded. Otherwise it updates the
 * tutorial overlay and opens the panel at once. The link button opens the settings panel on its
 * Account tab. Closing fires a tutorial event and clears the overlay.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using UnityEngine;

public class TutorialLinkAccountPanel : TutorialBaseUIPanel
{
    private enum TutorialStages
    {
        LinkAccount = 1,
    }

	/// <summary>
	/// Holds a single step, the value 1 from TutorialStages.
	/// </summary>
	public static int[] serverSteps = new [] { (int)TutorialStages.LinkAccount };
	public static string tutorialServerString = "25_link_account";

    public void Show()
    {
        if(ActivityManager.HasActivity())
        {
            ActivityManager activityManager = ActivityManager.GetActivityManager();
            activityManager.LastActivityEnded += OnActivityEnded;
        }
        else
        {
            UIController.GetUIController().tutorialController.UpdateTutorialOverlay(true, false, false, false);
            ActivityManager.NewActivity(this);
        }
    }

	public override void OnCloseOrBackClick()
	{
		PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, false));
		UIController.GetUIController().tutorialController.UpdateTutorialOverlay(false, false, false, false);
		ActivityManager.Close();
	}

    public void OnLinkAccountClick()
    {
        SettingsPanel settingsPanel = UIController.GetUIController().mainHudPanel.settingsPanel;
        ActivityManager.NewActivity(settingsPanel);
        settingsPanel.OnTabClick(SettingsPanel.SettingsTab.Account);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
