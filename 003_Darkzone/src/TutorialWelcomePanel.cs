/*
 * Toggles a blocking, dark-blurred welcome window. Starting a new game opens it when inactive and
 * closes the current activity when active. Closing fires the tutorial event but leaves the overlay
 * alone.
 */
using BelsaNex.ClientUnity.Activity;

public class TutorialWelcomePanel : WindowPanel
{
	public void OnNewGameStart()
	{
		if (!isActiveAndEnabled)
		{
			ActivityManager.NewActivity(this);
		}
		else if (isActiveAndEnabled)
		{
			ActivityManager.Close();
		}
	}

	public void OnCloseOrBackClick()
    {
	    PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, false));
		ActivityManager.Close();
	}

    public override bool BlockInput()
    {
        return true;
    }

    public override bool DarkBlur()
    {
        return true;
    }
}
