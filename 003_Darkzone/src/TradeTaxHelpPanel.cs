/*
 * Help window that closes by going back one step and returns true from BlockInput.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;

public class TradeTaxHelpPanel : WindowPanel
{
	public void OnCloseButtonClick()
	{
		ActivityManager.Back();
	}
	
	public override bool BlockInput()
	{
		return true;
	}
}
