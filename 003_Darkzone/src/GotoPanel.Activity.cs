/*
 * Panel toggled by its go-to button: it opens as a new activity when inactive and closes the
 * current activity otherwise. Its close button goes back, and it always blocks input.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using UnityEngine;
using BelsaNex.ClientUnity.UI.Panels;

public class GotoPanel : Panel
{
	public void OnGotoButtonClick()
	{
		if(!isActiveAndEnabled)
		{
			BelsaNex.ClientUnity.Activity.ActivityManager.NewActivity(this, true);
		}
		else
		{

			BelsaNex.ClientUnity.Activity.ActivityManager.Close(true);
		}
	}

		public void OnGotoCloseClick()
		{
			BelsaNex.ClientUnity.Activity.ActivityManager.Back();
		}

    public override bool BlockInput()
    {
        return true;
    }
}
