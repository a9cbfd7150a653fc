/*
 * Popup window whose close button steps back through ActivityManager. The listener is paired
 * across enable and disable, and the window blocks input.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using UnityEngine;
using UnityEngine.UI;

public class HeroArmoryInfoPanel : WindowPanel
{
    public Button closeButton;

    public void OnEnable()
    {
        closeButton.onClick.AddListener(OnCloseButtonClick);
    }

    public void OnDisable()
    {
        closeButton.onClick.RemoveListener(OnCloseButtonClick);
    }

    public void OnCloseButtonClick()
    {
        ActivityManager.Back();
    }
    public override bool BlockInput()
    {
        return true;
    }
}
