/*
 * Confirms the removal of one alliance member using a checkbox guard. Init stores the target and
 * resets the controls, and the kick button sends the request only while the checkbox shows its
 * "on" sprite; otherwise it shows a hint box. After sending, the kick button and checkbox stay
 * locked until the request's received or failed event restores them. Success closes the activity,
 * and most failures show a localized error.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;

public class AllianceKickConfirmationPanel : WindowPanel
{
    [Translate("Kick {0} from the alliance?")]
    public const string KickFromAllianceLabel = "kick_from_alliance_label";
    [Translate("Confirm Kick")]
    public const string KickFromAllianceNotificationTitle = "kick_from_alliance_notification_title";
    [Translate("Press the checkbox to confirm you want to kick this member.")]
    public const string KickFromAllianceNotificationContent = "kick_from_alliance_notification_content";
    
    public Text kickPlayerLabel;
    public Button checkboxButton;
    public Image checkboxImage;
    public Button cancelButton;
    public Button kickButton;
    public Button closeButton;

    public Sprite checkboxOn;
    public Sprite checkboxOff;

    /// <summary>
    /// Set by Init and used by the kick, so Init must run before the kick button is pressed.
    /// </summary>
    private Player targetPlayer;

    /// <summary>
    /// Cancel and close both step back without kicking.
    /// </summary>
    private void Start()
    {
        checkboxButton.onClick.AddListener(CheckboxOnClick);
        cancelButton.onClick.AddListener(BackOnClick);
        kickButton.onClick.AddListener(KickOnClick);
        closeButton.onClick.AddListener(BackOnClick);
    }

    public void Init(Player targetPlayer)
    {
        this.targetPlayer = targetPlayer;

        // The name is wrapped in rich-text bold tags before being inserted at {0}.
        kickPlayerLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry(KickFromAllianceLabel), "<b>" + targetPlayer.Name + "</b>");

        // Each Init resets the checkbox to off, so an earlier confirmation never carries over to a
        // new target.
        checkboxImage.sprite = checkboxOff;
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, kickButton);
        checkboxButton.interactable = true;
    }

    public override bool BlockInput()
    {
        return true;
    }

    private void CheckboxOnClick()
    {
        // The checkbox state exists only as the sprite assigned, compared by reference.
        if (checkboxImage.sprite == checkboxOn)
        {
            checkboxImage.sprite = checkboxOff;
        }
        else
        {
            checkboxImage.sprite = checkboxOn;
        }
    }

    private void BackOnClick()
    {
        ActivityManager.Back();
    }

    private void KickOnClick()
    {
        if (checkboxImage.sprite == checkboxOn)
        {
            DoEditMemberTask(targetPlayer, AllianceMemberActionType.Kick, "Failed to kick " + targetPlayer.Name);

            // Locks the controls after submission so the kick cannot be sent twice while the
            // request is pending.
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, kickButton);
            checkboxButton.interactable = false;
        }
        else
        {
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(KickFromAllianceNotificationTitle),
                LanguageContext.GetScriptLanguageEntry(KickFromAllianceNotificationContent),
                NotificationStyle.Attention,
                NotificationBoxDisplayType.NotModal,
                NotificationButtonStyle.DefaultButtonOk);
        }
    }

    private void DoEditMemberTask(Player player, AllianceMemberActionType type, string warningMessage)
    {
        AllianceEditMemberTask editMemberTask = new AllianceEditMemberTask(type, player);
        if (editMemberTask.Execute())
        {
            // The handlers are attached only when Execute returns true; otherwise a warning is
            // logged and the controls are left as they are.
            editMemberTask.RequestReceivedEvent += OnRequestReceivedEvent;
            editMemberTask.RequestFailedEvent += OnRequestFailedEvent;
        }
        else
        {
            LogUtils.LogWarning(warningMessage);
        }
    }

    private void OnRequestFailedEvent(object sender, System.EventArgs e)
    {
        NetCommandRequest request = sender as NetCommandRequest;
        if (request == null)
        {
            return;
        }

        // Do not show an error message for this failure because it will be displayed by the server.
        if (request.Error == BelsaNex.ClientFramework.Net.Common.Error.AllianceLowRankError)
        {
            return;
        }

        // When no description exists, no box is shown, but the controls are still re-enabled
        // below.
        string error = ErrorDescriptions.Instance.Get(request.Error);
        if (error != null)
        {
            string title = LanguageContext.GetScriptLanguageEntry("error_text");

            NotificationBox.Show(title, error, NotificationStyle.Attention,
                NotificationBoxDisplayType.NotModal, NotificationButtonStyle.DefaultButtonOk);
        }

        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, kickButton);
        checkboxButton.interactable = true;
    }

    private void OnRequestReceivedEvent(object sender, System.EventArgs e)
    {
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, kickButton);
        checkboxButton.interactable = true;

        ActivityManager.Close(false);
    }
}
