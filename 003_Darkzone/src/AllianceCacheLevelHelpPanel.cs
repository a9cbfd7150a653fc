/*
 * A modal window panel whose only control is a close button, wired on enable and unwired on
 * disable, that steps back one activity when pressed.
 */
using BelsaNex.ClientUnity.Activity;
using UnityEngine.UI;
using MeltaTro.Data;

public class AllianceCacheLevelHelpPanel : WindowPanel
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
