/*
 * Diagnostics window toggled from the settings HUD. Opening it fills a text field with the player
 * id, device and platform details, advertising identifiers and any Adjust attribution.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;

public class DebugPanel : WindowPanel {
	public Text debugText;

	/// <summary>
	/// Toggles on its own active state. When hidden, it opens as a new activity and marks the
	/// settings button WindowOpen; when shown, it saves PlayerPrefs, closes and marks the button
	/// WindowClose.
	/// </summary>
	public void OnDebugButtonClick () {
		ButtonManager buttonManager = UIController.GetUIController ().mainHudPanel.GetCurrentHUD ().settingsHUDPanel.GetComponent<ButtonManager> ();

		if (isActiveAndEnabled == false) {
			ActivityManager.NewActivity (this, true);
			buttonManager.buttonType = ButtonManager.ButtonType.WindowOpen;
		} else if (isActiveAndEnabled == true) {
			PlayerPrefs.Save ();
			ActivityManager.Close (true);
			buttonManager.buttonType = ButtonManager.ButtonType.WindowClose;
		} 
	}

	public void OnEnable () {
		// Cleared first because the text is rebuilt on every enable; identifiers that are null
		// print as [None].
		debugText.text = string.Empty;

		debugText.text	+=	"Player Uid: " + Player.GetCurrentPlayer().UniqueId + "\n";
		debugText.text	+=  "Device Model: " + SystemInfo.deviceModel + "\n";
		debugText.text	+= 	"Device OS (Full): " + SystemInfo.operatingSystem + "\n";
		debugText.text +=  "Platform: " + Application.platform + "\n";
		debugText.text +=  "Language: " + Application.systemLanguage + "\n";

		debugText.text	+=	"\n=====================\n";
		string deviceIdentifier = com.adjust.sdk.Adjust.getIdfa ();
		debugText.text	+=  "Apple IDFA: " + (deviceIdentifier == null ? "[None]" : deviceIdentifier) + "\n";
		debugText.text	+=  "Android ID: " + (MeltaTro.Analytics.UAManager.googleAdId == null ? "[None]" : MeltaTro.Analytics.UAManager.googleAdId) + "\n";

		debugText.text	+=	"\n=====================\n";
		debugText.text	+=	"Adjust Data\n";

		// Attribution is null until Adjust has delivered it, and is then shown as a placeholder
		// line.
		if (MeltaTro.Analytics.UAManager.adjustAttribution == null)
		{
			debugText.text += "[No Adjust Attribution data received]\n";
		}
		else
		{
			debugText.text += "Network Name: " + MeltaTro.Analytics.UAManager.adjustAttribution.network + "\n";
			debugText.text += "Campaign Name: " + MeltaTro.Analytics.UAManager.adjustAttribution.campaign + "\n";
			debugText.text += "AdGroup Name: " + MeltaTro.Analytics.UAManager.adjustAttribution.adgroup + "\n";
			debugText.text += "Creative Name: " + MeltaTro.Analytics.UAManager.adjustAttribution.creative + "\n";
		}
	}
		
	public void OnButtonBackClick () {
		ActivityManager.Back ();
	}

	public override bool BlockInput()
	{
		return true;
	}
}
