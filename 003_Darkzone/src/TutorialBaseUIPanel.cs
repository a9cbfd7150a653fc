using System;
using BelsaNex.ClientUnity.Activity;

/// <summary>
/// A tutorial pop-up. While it is shown the tutorial overlay is up; if another activity is open,
/// showing waits until the last one ends. Closing it tells the tutorial and whoever watches its
/// display state.
/// </summary>
public class TutorialBaseUIPanel : WindowPanel
{
	public event Action<TutorialBaseUIPanel, TutorialPanelDisplayState> DisplayStateChanged;

	public void ShowTutorialBasePanel()
	{
		if (ActivityManager.HasActivity())
		{
			ActivityManager.GetActivityManager().LastActivityEnded += OnActivityEnded;
		}
		else
		{
			UIController.GetUIController().tutorialController.UpdateTutorialOverlay(true, false, false, false);
			ActivityManager.NewActivity(this);
		}
	}

	protected void OnActivityEnded(IActivity source)
	{
		ActivityManager.GetActivityManager().LastActivityEnded -= OnActivityEnded;
		UIController.GetUIController().tutorialController.UpdateTutorialOverlay(true, false, false, false);
		ActivityManager.NewActivity(this);
	}

	public virtual void OnCloseOrBackClick()
	{
		PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, false));
		UIController.GetUIController().tutorialController.UpdateTutorialOverlay(false, false, false, false);
		ActivityManager.Close();
		if (DisplayStateChanged != null)
		{
			DisplayStateChanged(this, TutorialPanelDisplayState.Closed);
		}
	}

	public override bool BlockInput()
	{
		return true;
	}
}
