/*
 * Modal information window whose only behaviour is closing itself: the close button, wired in
 * Awake, returns to the previous activity, and the overrides make it block input while still
 * allowing manual closing.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class OutpostInformationPanel : WindowPanel
{
    public Button closeButton;

	public void Awake ()
    {
        closeButton.onClick.AddListener(OnCloseButtonClick);
    }

    private void OnCloseButtonClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }

    public override bool PreventManualClose()
    {
        return false;
    }
}
