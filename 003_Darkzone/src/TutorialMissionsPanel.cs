/*
 * Shows a blocking tutorial panel about missions. Like the other tutorial panels, Show either
 * waits for the current activity to end or opens at once. Closing fires the tutorial event, clears
 * the overlay and closes the activity. It then opens the mission view and its daily panel through
 * missionPanel.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using UnityEngine;

public class TutorialMissionsPanel : TutorialBaseUIPanel
{
    /// <summary>
    /// This must be assigned, since closing calls into it.
    /// </summary>
    public MissionPanel missionPanel;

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
		missionPanel.OnMissionButtonClick();
		missionPanel.OpenDailyPanel();
	}

    public override bool BlockInput()
    {
        return true;
    }
}
