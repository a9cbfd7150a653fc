/*
 * Static info window that blocks input and closes with Back.
 */
using BelsaNex.ClientUnity.Activity;

public class MarchTypesInfoPanel : WindowPanel
{
	public void OnCloseClick()
	{
		ActivityManager.Back();
	}

	public override bool BlockInput()
	{
		return true;
	}
}
