/*
 * Builds the alliance settings menu, where each entry opens a sub-panel and a separate button lets
 * the player leave the alliance. AllianceSettingsMenuComponent greys out an entry and shows its
 * permissions note when the current player lacks the permission named for it. On enable, the panel
 * wires the click handlers, checks the four edit entries against the "edit" permission and gives
 * the ranks entry no requirement; edit clicks check that permission again before opening a panel.
 * Leaving first checks for a rally in progress, then uses the cached member list or waits for it
 * to load. It then leaves, checks whether a sole remaining member may disband, or refuses, and
 * sends the leave task only after the player confirms.
 */
using System;
using System.Collections.Generic;

using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro.Data;
using MeltaTro.UI;
using MeltaTro.Utils;

using UnityEngine;
using UnityEngine.UI;

public class AllianceSettingsMenuComponent : MonoBehaviour
{
    public Image icon;
    public Text label;
    public Image arrow;
    public Button button;
    public GameObject permissionsContainer;

    private string requiredPermission = null;

    public string RequiredPermission
    {
        get
        {
            return requiredPermission;
        }
        set
        {
            requiredPermission = value;
        }
    }

    /// <summary>
    /// A null or empty permission always counts as granted. Without the permission, the arrow is
    /// hidden, the button can't be pressed and the label and icon use the inactive colour. The
    /// optional permissions container is shown only when the permission is missing.
    /// </summary>
    public void Activate(string requiredPermission)
    {
        bool hasPermission = string.IsNullOrEmpty(requiredPermission) ? true : Alliance.CheckPermission(Player.GetCurrentPlayer(), requiredPermission);
        arrow.enabled = hasPermission;
        button.interactable = hasPermission;
        label.color = hasPermission ? Color.white : TextUtils.inactiveColor;
        icon.color = hasPermission ? Color.white : TextUtils.inactiveColor;

        if(permissionsContainer != null)
        {
            permissionsContainer.SetActive(!hasPermission);
        }
    }
}

public class AllianceSettingsMenuPanel : WindowPanel
{
    public AllianceSettingsMenuComponent editNameAndTagButton;
    public AllianceSettingsMenuComponent editDescriptionButton;
    public AllianceSettingsMenuComponent allianceJoinSettingsButton;
    public AllianceSettingsMenuComponent allianceEmblemButton;
    public AllianceSettingsMenuComponent allianceRanksButton;
    public Button leaveAllianceButton;

    public AllianceRenamePanel changeNamePanel;
    public AllianceDescriptionChangePanel changeDescriptionPanel;
    public AllianceChangeStatusPanel changeStatusPanel;
    public AllianceChangeEmblemPanel changeEmblemPanel;
    public AllianceRanksInfoPanel viewRanksPanel;

    [Translate("Can't Leave Alliance")]
    public const string allianceCantLeaveTitle = "alliance_cant_leave_title";
    [Translate("Alliance leader cannot leave without selecting a new leader")]
    public const string allianceCantLeaveMessage = "alliance_cant_leave_message";
    [Translate("Leave Alliance")]
    public const string allianceLeaveTitle = "alliance_leave_message_title";
    [Translate("Are you sure you want to leave the alliance?")]
    public const string allianceLeaveCheckMessage = "alliance_leave_check_message";
    [Translate("Alliance Left")]
    public const string allianceLeftTitle = "alliance_left_title";
    [Translate("You have left your alliance")]
    public const string allianceLeftMessage = "alliance_left_message";
    [Translate("You cannot leave your Alliance while you have Rally in progress.")]
    public const string cannotLeaveWhileRallying = "cannot_leave_while_rallying_message";

    /// <summary>
    /// Activate runs on every enable, so any permission change since the last opening is reflected.
    /// Each listener has a matching removal in OnDisable.
    /// </summary>
    public void OnEnable()
    {
        editNameAndTagButton.button.onClick.AddListener(OnEditNameAndTagButtonClick);
        editDescriptionButton.button.onClick.AddListener(OnEditDescriptionButtonClick);
        allianceJoinSettingsButton.button.onClick.AddListener(OnEditJoinSettings);
        allianceEmblemButton.button.onClick.AddListener(OnEditAllianceEmblem);
        allianceRanksButton.button.onClick.AddListener(OnViewAllianceRanks);
        leaveAllianceButton.onClick.AddListener(OnLeaveAllianceButtonClick);

        editNameAndTagButton.Activate("edit");
        editDescriptionButton.Activate("edit");
        allianceJoinSettingsButton.Activate("edit");
        allianceEmblemButton.Activate("edit");
        // null means no permission is required, so the ranks entry stays available to every
        // member.
        allianceRanksButton.Activate(null);
    }

    void OnEditNameAndTagButtonClick()
    {
        if(!CheckEditPermission())
        {
            return;
        }
        ActivityManager.Show(changeNamePanel);
    }

    void OnEditDescriptionButtonClick()
    {
        if (!CheckEditPermission())
        {
            return;
        }
        ActivityManager.Show(changeDescriptionPanel);
    }

    void OnEditJoinSettings()
    {
        if (!CheckEditPermission())
        {
            return;
        }
        ActivityManager.Show(changeStatusPanel);
    }

    void OnEditAllianceEmblem()
    {
        if (!CheckEditPermission())
        {
            return;
        }
        ActivityManager.Show(changeEmblemPanel);
    }

    /// <summary>
    /// Checked again at click time, so a stale menu can't open an edit panel after the permission
    /// is lost.
    /// </summary>
    bool CheckEditPermission()
    {
        if (!Alliance.CheckPermission(Player.GetCurrentPlayer(), "edit"))
        {
            return false;
        }
        return true;
    }

    void OnViewAllianceRanks()
    {
        ActivityManager.Show(viewRanksPanel);
    }

    /// <summary>
    /// Returns silently when there is no player or session. A rally in progress blocks leaving with
    /// a warning.
    /// </summary>
    void OnLeaveAllianceButtonClick()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }
        GameSession session = GameSession.GetCurrentSession();
        if(session == null)
        {
            return;
        }

        if (player.HasRallyInProgress())
        {
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("warning_text"), LanguageContext.GetScriptLanguageEntry(cannotLeaveWhileRallying), NotificationStyle.Attention, NotificationBoxDisplayType.Ok, new NotificationButtonStyle[] { NotificationButtonStyle.DefaultButtonOk });
            return;
        }
        else 
        {
            AllianceContainer container = session.GetAllianceSystemCache().GetContainer(player.allianceUID.GetUniqueId());
            List<Player> members = container.LookupMembers();
            // When the member list isn't cached yet, handling waits for MembersRetrieved;
            // otherwise it runs at once with the cached list.
            if (members == null)
            {
                container.MembersRetrieved += OnMembersRetrievedHandleLeave;
            }
            else
            {
                HandleLeaveAlliance(player, members);
            }
        }
    }

    /// <summary>
    /// Resolves the container again for the player's current alliance and unsubscribes, so the
    /// handler runs for a single retrieval. The members come from the sender, and a sender that
    /// isn't a List of Player ends handling silently.
    /// </summary>
    void OnMembersRetrievedHandleLeave(object sender, EventArgs e)
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }
        GameSession session = GameSession.GetCurrentSession();
        if (session == null)
        {
            return;
        }
        AllianceContainer container = session.GetAllianceSystemCache().GetContainer(player.allianceUID.GetUniqueId());
        container.MembersRetrieved -= OnMembersRetrievedHandleLeave;

        List<Player> members = sender as List<Player>;
        if (members == null)
        {
            return;
        }
        HandleLeaveAlliance(player, members);
    }

    /// <summary>
    /// More than one member with the "leave" permission goes to confirmation. Exactly one member
    /// goes through the disband checks first. Every other case, including zero members, shows the
    /// can't-leave message. Example: 5 members without "leave" gets the message.
    /// </summary>
    void HandleLeaveAlliance(Player player, List<Player> members)
    {
        int playersInAlliance = members.Count;
        if (playersInAlliance > 1 && Alliance.CheckPermission(player, "leave"))
        {
            LeaveAlliance();
        }
        else if(playersInAlliance == 1)
        {
            if(ValidateDisbandAlliance(player))
            {
                LeaveAlliance();
            }           
        }
        else
        {
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(allianceCantLeaveTitle), LanguageContext.GetScriptLanguageEntry(allianceCantLeaveMessage), NotificationStyle.Attention, NotificationBoxDisplayType.Ok, new NotificationButtonStyle[] { NotificationButtonStyle.DefaultButtonOk });
        }
    }
    
    /// <summary>
    /// Disbanding is refused when any silo holds more than zero points for the alliance, or when
    /// the mothership is captured by it. A null silo list and null entries are skipped, and the
    /// first hit shows a warning and returns false.
    /// </summary>
    bool ValidateDisbandAlliance(Player player)
    {
        WorldMapSecurableController securableController = WorldMapSecurableController.Get();
        List<WorldMapSilo> silos = securableController.GetSilos();
        if(silos != null)
        {
            foreach (WorldMapSilo silo in silos)
            {
                if (silo != null && silo.GetAlliancePoints(player.allianceUID.GetUniqueId()) > 0)
                {
                    NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("warning_text"), LanguageContext.GetScriptLanguageEntry("alliance_disband_control_error"), NotificationStyle.Attention, NotificationBoxDisplayType.Ok, new NotificationButtonStyle[] { NotificationButtonStyle.DefaultButtonOk });
                    return false;
                }
            }
        }
        Location mothership = securableController.GetMothership();
        if(mothership != null && mothership.IsMotherShip() && AllianceUtils.IsMotherShipCapturedBy(mothership, player.allianceUID.GetUniqueId()))
        {
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("warning_text"), LanguageContext.GetScriptLanguageEntry("alliance_disband_control_error"), NotificationStyle.Attention, NotificationBoxDisplayType.Ok, new NotificationButtonStyle[] { NotificationButtonStyle.DefaultButtonOk });
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only asks for confirmation; the leave task is sent from NotificationResultEvent. The handler
    /// is attached only when a box was actually returned.
    /// </summary>
    void LeaveAlliance()
    {
        string title = LanguageContext.GetScriptLanguageEntry(allianceLeaveTitle);
        string message = LanguageContext.GetScriptLanguageEntry(allianceLeaveCheckMessage);
        var box = NotificationBox.Show(title, message, NotificationStyle.Attention, NotificationBoxDisplayType.Ok, new NotificationButtonStyle[] { NotificationButtonStyle.DefaultButtonCancel, NotificationButtonStyle.DefaultButtonOk });
        if (box != null)
        {
            box.ResultEvent += NotificationResultEvent;
        }
    }

    /// <summary>
    /// Only Ok starts the task; any other result does nothing. Success and failure handlers are
    /// attached only after Execute returns true.
    /// </summary>
    void NotificationResultEvent(AbstractNotificationBox messageBox, NotificationBoxResult result)
    {
        if (result == NotificationBoxResult.Ok)
        {
            var task = new AllianceLeaveTask();
            if (task.Execute())
            {
                task.RequestReceivedEvent += OnAllianceLeaveSuccess;
                task.RequestFailedEvent += OnAllianceLeaveFailed;
            }
            else
            {
                LogUtils.LogWarning("Failed to leave alliance");
            }
        }
    }

    /// <summary>
    /// Unlike the rename failure handler, there is no retry check here; every error except desyncs
    /// and cancellations shows an error box.
    /// </summary>
    void OnAllianceLeaveFailed(object sender, EventArgs e)
    {
        NetCommandRequest request = sender as NetCommandRequest;

        if (!request.IsDesynced && request.Error != BelsaNex.ClientFramework.Net.Common.Error.SERVER_REQUEST_CANCELLED)
        {
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), ErrorDescriptions.Instance.Get(request.Error), NotificationStyle.Error, NotificationBoxDisplayType.Ok, new NotificationButtonStyle[] { NotificationButtonStyle.DefaultButtonOk });
        }
    }

    /// <summary>
    /// Closes the activity before showing the confirmation that the player has left.
    /// </summary>
    void OnAllianceLeaveSuccess(object sender, EventArgs e)
    {
        ActivityManager.Close(false);

        NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(allianceLeftTitle), LanguageContext.GetScriptLanguageEntry(allianceLeftMessage), NotificationStyle.Attention, NotificationBoxDisplayType.Ok, new NotificationButtonStyle[] { NotificationButtonStyle.DefaultButtonOk });
    }

    public void OnDisable()
    {
        editNameAndTagButton.button.onClick.RemoveListener(OnEditNameAndTagButtonClick);
        editDescriptionButton.button.onClick.RemoveListener(OnEditDescriptionButtonClick);
        allianceJoinSettingsButton.button.onClick.RemoveListener(OnEditJoinSettings);
        allianceEmblemButton.button.onClick.RemoveListener(OnEditAllianceEmblem);
        allianceRanksButton.button.onClick.RemoveListener(OnViewAllianceRanks);
        leaveAllianceButton.onClick.RemoveListener(OnLeaveAllianceButtonClick);
    }

    /// <summary>
    /// Goes back with true, unlike the plain Back call in the rename panel.
    /// </summary>
    public void OnCloseButtonClick()
    {
        ActivityManager.Back(true);
    }

    public override bool BlockInput()
    {
        return true;
    }

}
