/*
 * Builds the alliance invitation notification from the dedicated invite prefab. It fills the
 * shared title, message and alliance icon, then hands the whole notification to the invite panel.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

using MeltaTro.Data;

//Invite
public class InviteSocialNotificationComponent : NotificationComponent<InviteSocialNotification>
{
	[Translate("Alliance Invitation", false)] public const string title = "notification_social_invite_title";
	[Translate("{0} have invited you to join their alliance!", false)] public const string info = "notification_social_invite_info";
	
    public override GameObject GetNotificationUI(InviteSocialNotification notificationData, Transform transform)
    {
    
        var notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.inviteNotificationPrefab, transform);
        var invitePanel = notificationUI.GetComponent<ComponentPanelInviteNotification>();

        // The alliance name is wrapped in white color tags here, because the template itself
        // carries none.
        string formattedString = string.Format(LanguageContext.GetScriptLanguageEntry(info), "<color=white>" + notificationData.allianceName + "</color>");
        var actionIcon = ResourceManager.GetActionSpriteResource("icon_alliance");
        
        SetBasicNotificationData(notificationData, invitePanel, LanguageContext.GetScriptLanguageEntry(title), formattedString, actionIcon);
        // The invite panel keeps the notification object itself, beyond the text and icon fields
        // set above.
        invitePanel.Notification = notificationData;

        return notificationUI;
    }

}
