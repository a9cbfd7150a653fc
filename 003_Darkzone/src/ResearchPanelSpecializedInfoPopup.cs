/*
 * A window panel that blocks input and steps back through the activity stack when its close button
 * is clicked.
 */
using UnityEngine;
using BelsaNex.ClientUnity;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Activity.Panel;

public class ResearchPanelSpecializedInfoPopup : WindowPanel
{
	public override bool BlockInput()
	{
		return true;
	}

	public void OnCloseButtonClicked()
	{
		ActivityManager.Back();
	}
}
