using System;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Utils;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Alliance invite entry with join, decline and view buttons kept in step with invite age and
/// alliance membership.
/// </summary>
public class ComponentPanelInviteNotification : ComponentPanelBasicNotification
{
    public Button joinButton;
    public Button declineButton;
    public Button viewAllianceButton;

    private InviteSocialNotification notification;
    private Alliance alliance;

    /// <summary>
    /// Setting the notification refreshes every button state, so assign it after Awake.
    /// </summary>
    public InviteSocialNotification Notification
    {
        get { return notification; }
        set
        {
            notification = value;
            OnNotificationSet();
        }
    }

    #region UnityMethods

    public void Awake()
    {
        // Listeners are added once in Awake, so enabling again does not add duplicates.
        joinButton.onClick.AddListener(OnJoinClick);
        declineButton.onClick.AddListener(OnDeclineClick);
        viewAllianceButton.onClick.AddListener(OnViewAllianceClick);
    }

    public void OnEnable()
    {
        Player player = Player.GetCurrentPlayer();
        if (player != null)
        {
            // Subscribed on each enable and removed in OnDisable to keep one handler per enable
            // cycle.
            PlayerEvents.Get().AllianceEvent += OnAllianceEvent;

            // A player already in an alliance can't join or decline.
            if (player.allianceUID.HasUniqueId())
            {
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, joinButton);
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, declineButton);
            }
        }
    }

    public void OnDisable()
    {
        // Unsubscribes through HandlePlayerEvents rather than Get.
        PlayerEvents.HandlePlayerEvents(events =>
        {
            events.AllianceEvent -= OnAllianceEvent;
        });
    }

    /// <summary>
    /// Called when we join, leave, or are kicked from an alliance.
    /// </summary>
    private void OnAllianceEvent(object sender, EventArgs e)
    {
        if (this.IsDestroyed())
        {
            return;
        }

        AllianceEventArgs eArgs = e as AllianceEventArgs;
        AllianceEventType eventType = eArgs.EventType;
        switch (eventType)
        {
            case AllianceEventType.Join:
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, joinButton);
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, declineButton);

                // Only a join into the inviting alliance marks this invite as responded.
                if (!notification.responded)
                {
                    if (eArgs.Alliance != null)
                    {
                        UniqueIdObject idObject = eArgs.Alliance.GetUniqueIdObject();
                        if (idObject.HasUniqueId() && idObject.GetUniqueId() == notification.allianceUid)
                        {
                            SetResponded();
                        }
                    }
                }
                break;
        }
    }

    #endregion

    #region private

    private void OnNotificationSet()
    {
        long currentTime = TimerManager.GetServerTimeSeconds();
        long sentTime = notification.notification.SentTime;
        long delta = currentTime - sentTime;

        // Expired or already answered invites disable all three buttons; delta is seconds since
        // sending.
        if (delta > AllianceUtils.GetAllianceInviteTimeout() || notification.responded)
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, joinButton);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, declineButton);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, viewAllianceButton);
        }
        else
        {
            AllianceContainer allianceContainer = AllianceUtils.GetAllianceContainer(notification.allianceUid);
            Alliance alliance = allianceContainer.LookupAlliance();
            if (alliance == null)
            {
                // Disable until we can get alliance
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, joinButton);
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, declineButton);
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, viewAllianceButton);

                // The handler removes itself in OnAllianceRetrieved.
                allianceContainer.AllianceRetrieved += OnAllianceRetrieved;
            }
            else
            {
                ButtonUtils.ChangeButtonType(ButtonType.SecondaryActive, declineButton);
                ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, viewAllianceButton);
                this.alliance = alliance;
                SetJoinEnabled(notification);
            }
        }
    }

    /// <summary>
    /// Unsubscribes before the destroyed check so a destroyed entry still detaches from the
    /// container.
    /// </summary>
    private void OnAllianceRetrieved(object sender, EventArgs e)
    {
        AllianceContainer allianceContainer = AllianceUtils.GetAllianceContainer(notification.allianceUid);
        allianceContainer.AllianceRetrieved -= OnAllianceRetrieved;

        if (this.IsDestroyed())
        {
            return;
        }

        // The sender is the retrieved alliance; null leaves join and decline disabled.
        alliance = (Alliance) sender;

        if (alliance == null)
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, joinButton);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, declineButton);
        }
        else
        {
            // Decline is not re-enabled here, unlike when the alliance is already known.
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, viewAllianceButton);
            SetJoinEnabled(notification);
        }
    }

    private void SetJoinEnabled(InviteSocialNotification notification)
    {
        var result = AllianceJoinTask.Validation(alliance);
        // Only a successful validation enables join; a full alliance also relabels the button.
        ButtonType type = result == AllianceJoinTask.ValidationResult.Success? ButtonType.PrimaryActive : ButtonType.Disabled;
        ButtonUtils.ChangeButtonType(type, joinButton);

        if (result == AllianceJoinTask.ValidationResult.MaxMembers)
        {
            joinButton.GetComponentInChildren<Text>().text = LanguageContext.GetScriptLanguageEntry("alliance_button_full");
        }
    }

    /// <summary>
    /// Buttons disable and the invite is marked responded as soon as the task starts, before any
    /// server reply.
    /// </summary>
    private void OnJoinClick()
    {
        var task = new AllianceJoinTask(alliance);
        if (task.Execute())
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, joinButton);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, declineButton);

            SetResponded();
        }
        else
        {
            LogUtils.LogWarning("Failed to join alliance.");
        }
    }

    private void OnDeclineClick()
    {
        var task = new AllianceInviteDeclineTask(notification.allianceUid);
        if (task.Execute())
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, joinButton);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, declineButton);

            SetResponded();
        }
        else
        {
            LogUtils.LogWarning("Failed to decline alliance invite.");
        }
    }

    /// <summary>
    /// Stores responded both on the wrapper and in the raw notification data as "1".
    /// </summary>
    private void SetResponded()
    {
        notification.responded = true;
        notification.notification["responded"] = "1";
    }

    private void OnViewAllianceClick()
    {
        // Does nothing until the alliance has been looked up.
        if (alliance != null)
        {
            var allianceJoinPanel = UIController.GetUIController().allianceJoinPanel;
            allianceJoinPanel.SetAlliance(notification.allianceUid);
            ActivityManager.Show(allianceJoinPanel, false);
        }
    }

    #endregion
}
