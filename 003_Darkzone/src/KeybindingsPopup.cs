/*
 * Confirmation popup shown when a chosen key already belongs to another action. Initialise must
 * run first to store the message, the action type, the new keybind and the row that asked. Confirm
 * finds the key's current owner, reassigns the key, refreshes both rows, clears the row highlight
 * and returns to the settings keybinds tab; Cancel clears the highlight and goes back.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Activity;
using UnityEngine.UI;
using TranslateAttribute = BelsaNex.ClientUnity.Localization.Translate.TranslateAttribute;

public class KeybindingsPopup : WindowPanel
{
	[Translate("The key {0} is currently in use by : {1}, do you wish to overwrite it.")]
	public const string keyInUseCheck = "key_in_use_check";

	public Text messageString;

	KeybindType keybindType;
	KeybindingComponent parent;
	Keybind         keybind;

	public void Initialise( string usedBy, string newKey, KeybindType keybindType , Keybind keybind, KeybindingComponent parent)
	{
		// The new key fills {0} and the current owner fills {1}.
		messageString.text = string.Format( BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry( keyInUseCheck ), newKey, usedBy);

		this.keybindType = keybindType;
		this.parent = parent;
		this.keybind = keybind;
	}

	public void OnConfirmClick()
	{
		// Find what's already bound to this keybind
		KeybindType existing = KeybindingsManager.instance.GetStates().GetExisting( keybind);

		// Overwrite the existing
		KeybindingsManager.instance.GetStates().Set( keybindType, keybind);

		// Refresh the UI
		KeybindingsPanel panel = UIController.GetUIController().mainHudPanel.settingsPanel.keybindsPanel.GetComponent<KeybindingsPanel>();

		panel.RefreshUIText( keybindType);
		// Both rows are refreshed because the previous owner's row now shows a different binding.
		panel.RefreshUIText( existing);

		ResetComponentColor();

		// Exit the Rebind Key window
		ActivityManager.NewActivity(UIController.GetUIController().mainHudPanel.settingsPanel, false);
		UIController.GetUIController().mainHudPanel.settingsPanel.OnTabClick(SettingsPanel.SettingsTab.Keybinds);
	}

	public void OnCancelClick()
	{
		ResetComponentColor();
		ActivityManager.Back();
	}

	public override bool BlockInput()
	{
		return true;
	}

	public void ResetComponentColor()
	{
		// Alpha 0 makes the row's highlight fully transparent.
		this.parent.GetComponent<UnityEngine.UI.Image>().color = new Color( 0f, 0f, 0f, 0f);
	}
}
