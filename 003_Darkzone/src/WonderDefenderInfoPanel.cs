/*
 * Popup describing the defender role; Init toggles its background image, and closing goes back one
 * activity instead of closing the stack.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using UnityEngine;
using UnityEngine.UI;

public class WonderDefenderInfoPanel : WindowPanel
{
    public Image background;

	public void OnCloseClick()
	{
		ActivityManager.Back();
	}

	public void Init(bool showBackground)
	{
		background.enabled = showBackground;
	}

	public override bool BlockInput()
	{
		return true;
	}
}
