/*
 * Turns alliance invite failures into a log warning and, in most cases, a notification box with a
 * translated title and message. ReportError handles results of client-side validation and picks
 * one message key per ValidationResult. OnInviteRequestFailed handles a failed network request and
 * chooses between two server error keys by the request's Error value. Both paths use FailedTitle
 * as the box title, and every key is passed through GetScriptLanguageEntry at the moment of
 * display.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.UI;
using UnityEngine;

public static class AllianceInviteErrors
{
    [Translate("Invite Failed", false)]
    public const string FailedTitle = "alliance_invite_failed_title";

    [Translate("An error occurred when trying to locate the player to invite", false)]
    public const string TargetError = "alliance_invite_target_error";

    [Translate("An error occurred accessing the alliance", false)]
    public const string AllianceError = "alliance_invite_alliance_error";

    [Translate("You do not have permission to invite to the alliance", false)]
    public const string LackInvitePermissionWarning = "alliance_invite_permission_warning";

    [Translate("This player has already been invited to the alliance", false)]
    public const string AlreadyInvitedWarning = "alliance_invite_already_invited_warning";

    [Translate("The player declined an alliance invite", false)]
    public const string InviteDeclinedWarning = "alliance_invite_declined_warning";

    [Translate("The alliance is closed and cannot invite players", false)]
    public const string AllianceClosedWarning = "alliance_closed_warning";

    [Translate("The alliance cannot currently invite any more players", false)]
    public const string MaxInvitesWarning = "alliance_max_invites";

    /// <summary>
    /// Keys for server-side failures, used only by OnInviteRequestFailed; AlreadyInvitedError has
    /// its own key but the same Translate text as InviteError.
    /// </summary>
    [Translate("An error occurred when trying to invite the player", false)]
    public const string InviteError = "alliance_server_fail_invite";

    [Translate("An error occurred when trying to invite the player", false)]
    public const string AlreadyInvitedError = "alliance_server_fail_already_invited";

    /// <summary>
    /// Each listed case writes a warning through LogInviteFail and, except InvalidSourcePlayer,
    /// shows a box; AllianceClosed, for example, shows FailedTitle over AllianceClosedWarning. A
    /// result not listed in the switch does nothing: no log and no box.
    /// </summary>
    public static void ReportError(AllianceInviteTask.ValidationResult result) {
        switch (result) {
            // Only logged; no notification is shown for an invalid current player.
            case AllianceInviteTask.ValidationResult.InvalidSourcePlayer:
                LogInviteFail("Current player is not valid");
                break;
            case AllianceInviteTask.ValidationResult.InvalidTargetPlayer:
                LogInviteFail("Target Player is not valid");
                NotificationBox.Show(FailedTitle.GetScriptLanguageEntry (), TargetError.GetScriptLanguageEntry ());
                break;
            case AllianceInviteTask.ValidationResult.InvalidAlliance:
                LogInviteFail("Alliance is not valid");
                NotificationBox.Show(FailedTitle.GetScriptLanguageEntry (), AllianceError.GetScriptLanguageEntry ());
                break;
            case AllianceInviteTask.ValidationResult.LacksInvitePermission:
                LogInviteFail("Current player does not have invite permission");
                NotificationBox.Show(FailedTitle.GetScriptLanguageEntry (), LackInvitePermissionWarning.GetScriptLanguageEntry ());
                break;
            case AllianceInviteTask.ValidationResult.AlreadyInvited:
                LogInviteFail("Target player is already invited");
                NotificationBox.Show(FailedTitle.GetScriptLanguageEntry (), AlreadyInvitedWarning.GetScriptLanguageEntry ());
                break;
            case AllianceInviteTask.ValidationResult.AlreadyInvitedDeclined:
                LogInviteFail("Target player was invited but declined");
                NotificationBox.Show(FailedTitle.GetScriptLanguageEntry (), InviteDeclinedWarning.GetScriptLanguageEntry ());
                break;
            case AllianceInviteTask.ValidationResult.AllianceClosed:
                LogInviteFail("Alliance is closed");
                NotificationBox.Show(FailedTitle.GetScriptLanguageEntry (), AllianceClosedWarning.GetScriptLanguageEntry ());
                break;
            case AllianceInviteTask.ValidationResult.MaxInvites:
                LogInviteFail("Alliance is invites maxed");
                NotificationBox.Show(FailedTitle.GetScriptLanguageEntry (), MaxInvitesWarning.GetScriptLanguageEntry ());
                break;

        }
    }

    /// <summary>
    /// Prefixes every reason with a fixed phrase so all invite warnings share one form, e.g.
    /// "Failed to invite player - Alliance is closed".
    /// </summary>
    static void LogInviteFail(string reason) {
        LogUtils.LogWarning("Failed to invite player - " + reason);
    }

    /// <summary>
    /// The signature fits an EventHandler subscription. Sender must be a NetCommandRequest, because
    /// the explicit cast throws InvalidCastException for any other type.
    /// </summary>
    public static void OnInviteRequestFailed(object sender, System.EventArgs e) {
        BelsaNex.ClientFramework.Net.Command.NetCommandRequest request = (BelsaNex.ClientFramework.Net.Command.NetCommandRequest)sender;
        // Only the AllianceAlreadyInvited error gets a specific message; any other error code
        // falls to the generic InviteError text.
        if (request.Error == BelsaNex.ClientFramework.Net.Common.Error.AllianceAlreadyInvited)
        {
            NotificationBox.Show(FailedTitle.GetScriptLanguageEntry(), AlreadyInvitedError.GetScriptLanguageEntry());
        }
        else
        {
            NotificationBox.Show(FailedTitle.GetScriptLanguageEntry(), InviteError.GetScriptLanguageEntry());
        }
    }
}
