/*
 * Blocking tutorial panel. Closing fires the tutorial event, clears the overlay and closes the
 * activity, then opens the mission view from the main HUD.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;

public class TutorialRecommendedPanel : TutorialBaseUIPanel
{
	public override void OnCloseOrBackClick()
	{
		PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, false));
		UIController.GetUIController().tutorialController.UpdateTutorialOverlay(false, false, false, false);
		ActivityManager.Close();
		UIController.GetUIController().mainHudPanel.missionPanel.OnMissionButtonClick();
	}

	public override bool BlockInput()
	{
		return true;
	}
}
