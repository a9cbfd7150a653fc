/*
 * Shows one action and its bound key as a settings row, opens the rebind popup when clicked, and
 * applies the key the user picks. SetKeybindingComponent must run first, because keybindType
 * decides which stored binding is read and written.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;

public class KeybindingComponent : MonoBehaviour {

	public Text action;
	public Text key;

	private KeybindType keybindType;

	public void SetKeybindingComponent(KeybindType keybindType, string actionString, string keyString)
	{
		this.key.text = keyString;
		this.action.text = actionString;
		this.keybindType = keybindType;
	}

	public void OnButtonClick()
	{
		RebindKeyPanel rebindPopup = UIController.GetUIController().mainHudPanel.settingsPanel.keybindsPanel.GetComponent<KeybindingsPanel>().rebindKeyPanel;

		// The last argument tells the popup whether the action is currently unbound, meaning its
		// key is KeyCode.None.
		if (KeybindingsManager.instance.GetStates ().Get (keybindType).GetKeyCode () == KeyCode.None) {
			rebindPopup.Initialise (action.text, key.text, this, true);
		} else {
			rebindPopup.Initialise (action.text, key.text, this, false);
		}

		this.gameObject.GetComponent<Image> ().color = TextUtils.evenColor;
		ActivityManager.Show (rebindPopup, PanelType.SECONDARY, false);
	}

	public void OnKeyChanged(KeyCode keycode, KeybindModifier[] modifiers)
	{		
		Keybind newKeybind = new Keybind (keycode, modifiers);

		// A clash is raised only when the combination already belongs to a binding and differs
		// from this row's text, so choosing the current key again is simply stored again.
		if (KeybindingsManager.instance.GetStates ().HasExisting (newKeybind) && newKeybind.ToString() != key.text) 
		{
			UIController uiController = UIController.GetUIController();
			KeybindingsPopup clashingPopup = uiController.mainHudPanel.settingsPanel.keybindsPanel.GetComponent<KeybindingsPanel>().keybindingsPopup;
			// Finds the row that already owns the combination, so the clash popup can name that
			// action.
			KeybindingComponent oldKeybind = uiController.mainHudPanel.settingsPanel.keybindsPanel.GetComponent<KeybindingsPanel>().GetComponentByKeybindType(KeybindingsManager.instance.GetStates().GetExisting(newKeybind));
			clashingPopup.Initialise(oldKeybind.action.text, newKeybind.ToString(), keybindType, newKeybind, this);
			// Back closes the rebind popup before the clash popup or the refreshed row replaces
			// it.
			ActivityManager.Back();
			ActivityManager.Show(clashingPopup, PanelType.SECONDARY, false);

		} else {
			ActivityManager.Back();
			KeybindingsManager.instance.GetStates ().Set (keybindType, newKeybind);
			RefreshUIText ();
		}
	}

	public void RefreshUIText()
	{
		this.key.text = KeybindingsManager.instance.GetStates ().Get (keybindType).ToString();
	}

	public KeybindType GetKeyBindType()
	{
		return keybindType;
	}
}
