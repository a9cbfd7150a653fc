/*
 * Info window: its close button calls ActivityManager.Back, and the window blocks input while
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;

public class InvaderAttackInfoPanel : WindowPanel {

	public void OnCloseClick(){
		ActivityManager.Back ();
	}

	public override bool BlockInput(){
		return true;
	}

	
}
