/*
 * Builds the notification row telling the alliance that a player declined an invitation. It
 * instantiates the basic notification prefab under the given transform, formats the localized info
 * with the player's name, and passes it with the title and alliance icon to
 * SetBasicNotificationData.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class DeclineInviteAllianceNotificationComponent : NotificationComponent<AllianceNotification>
{
    [Translate("Invitation Declined")]
    public const string title = "notification_decline_invite_alliance_title";
    [Translate("<color=white>{0}</color> declined the invite to join the alliance.")]
    public const string info = "notification_decline_invite_alliance_info";

    public override GameObject GetNotificationUI(AllianceNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification basicNotificationComponent = notificationObject.GetComponent<ComponentPanelBasicNotification>();

        // playerName is passed bare because the info text already wraps {0} in white color tags.
        string descriptionString = string.Format(
            LanguageContext.GetScriptLanguageEntry(info),
            notificationData.playerName
        );

        Sprite allianceSprite = ResourceManager.GetActionSpriteResource("icon_alliance");

        SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), descriptionString, allianceSprite);

        return notificationObject;
    }
}
