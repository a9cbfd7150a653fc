/*
 * Static alliance ranks information window that only offers back, home and input blocking.
 */
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;

public class AllianceRanksInfoPanel : WindowPanel
{
	public void OnCloseClick()
	{
		ActivityManager.Home();
	}
	
	public void OnBackClick()
	{
		ActivityManager.Back();
	}

    public override bool BlockInput()
    {
        return true;
    }
}
