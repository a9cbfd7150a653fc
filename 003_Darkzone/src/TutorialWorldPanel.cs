/*
 * Blocking tutorial panel. Closing fires the tutorial event, clears the overlay and closes the
 * activity, then toggles the main HUD state manager.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;

public class TutorialWorldPanel : TutorialBaseUIPanel
{
	public override void OnCloseOrBackClick()
	{
		PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, false));
		UIController.GetUIController().tutorialController.UpdateTutorialOverlay(false, false, false, false);
		ActivityManager.Close();
		UIController.GetUIController().mainHudPanel.hudStateManager.Toggle();
	}

	public override bool BlockInput()
	{
		return true;
	}
}
