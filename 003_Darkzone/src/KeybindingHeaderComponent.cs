/*
 * Holds a text label and sets it for a keybinding section heading.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeybindingHeaderComponent : MonoBehaviour {

	public Text headerText;

	public void SetHeaderComponent(string text)
	{
		this.headerText.text = text;
	}
}
