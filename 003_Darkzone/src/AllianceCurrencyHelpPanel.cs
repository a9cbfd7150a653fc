using BelsaNex.ClientUnity.Activity;
using UnityEngine.UI;

/// <summary>
/// Help sheet of the alliance store about the alliance currency; its only action is closing it.
/// </summary>
public class AllianceCurrencyHelpPanel : WindowPanel
{
    public Button closeButton;

    private void OnCloseButtonClick ()
    {
        ActivityManager.Back (true);
    }

    public void OnEnable ()
    {
        closeButton.onClick.AddListener (OnCloseButtonClick);
    }

    public void OnDisable ()
    {
        closeButton.onClick.RemoveListener (OnCloseButtonClick);
    }

    public override bool BlockInput ()
    {
        return true;
    }
}
