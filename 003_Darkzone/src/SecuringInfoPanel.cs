/*
 * Overlay window that blocks input beneath it and steps back to the previous activity from its
 * back button.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;

public class SecuringInfoPanel : WindowPanel {

	public void OnBackButton() {
		ActivityManager.Back ();
	}

	public override bool BlockInput() {
		return true;
	}
}
