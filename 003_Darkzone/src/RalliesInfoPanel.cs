/*
 * Dialog panel that closes with ActivityManager.Back, so the view behind it shows again.
 * RalliesOverviewPanel opens it from its info button.
 */
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;


public class RalliesInfoPanel : WindowPanel
{
	public RalliesInfoPanel() { }

	public void OnCloseClick()
	{
		ActivityManager.Back();
	}

	public override bool BlockInput()
	{
		return true;
	}
}
