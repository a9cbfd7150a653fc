/*
 * Shows a pop-up inviting the player to an alliance and acts on the player's choice. Init must run
 * first: it stores the alliance and formats the alliance's name into the localized message.
 * Decline and accept each run a task whose Execute result only decides whether a warning is
 * logged, and then close the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data;

/// <summary>
/// Handles the display of an alliance invite.
/// </summary>
public class AllianceInvitePopupPanel : WindowPanel
{
    [Translate("{0} have invited you to join their Alliance!")]
    public const string allianceMessage = "alliance_invite_popup_message";
    public Text message;

    private Alliance alliance;

    public void Init(Alliance alliance)
    {
        this.alliance = alliance;
        message.text = string.Format(LanguageContext.GetScriptLanguageEntry(allianceMessage), alliance.Name);
    }

    public void OnDeclineClick()
    {
        // Decline sends only the alliance id, while accept passes the whole Alliance object to its
        // task.
        BaseTask task = new AllianceInviteDeclineTask(this.alliance.GetUniqueIdObject().GetUniqueId());
        if (!task.Execute())
        {
            LogUtils.LogWarning("Failed to decline alliance invite.");
        }

        ActivityManager.Back();
    }

    public void OnAcceptClick()
    {
        long allianceUid = this.alliance.GetUniqueIdObject().GetUniqueId();
        BaseTask task = new AllianceJoinTask(this.alliance);
        if (!task.Execute())
        {
            LogUtils.LogWarning("Failed to join alliance.");
        }

        ActivityManager.Back();
    }

    public void OnViewAllianceClick()
    {
        // The pop-up is closed first; then the join panel is set to the same alliance id and
        // shown.
        ActivityManager.Back();
        AllianceJoinPanel allianceInfoPanel = UIController.GetUIController().allianceJoinPanel;
        long allianceUid = this.alliance.GetUniqueIdObject().GetUniqueId();
        allianceInfoPanel.SetAlliance(allianceUid);
        ActivityManager.Show(allianceInfoPanel, false);
    }

    public void OnClosePanelClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
