/*
 * Builds the notification row telling the alliance that a member invited a new player. It
 * instantiates the basic notification prefab under the given transform, formats both names into
 * the localized info, and passes it with the title and alliance icon to SetBasicNotificationData.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class InviteAllianceNotificationComponent : NotificationComponent<AllianceTargetNotification>
{
    [Translate("New Member Invited")]
    public const string title = "notification_invite_alliance_title";
    [Translate("{0} has invited {1} to join the alliance.")]
    public const string info = "notification_invite_alliance_info";

    public override GameObject GetNotificationUI(AllianceTargetNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification basicNotificationComponent = notificationObject.GetComponent<ComponentPanelBasicNotification>();

        // This info text has no color tags, so both names are wrapped here. The inviting player
        // fills {0} and the invited player fills {1}.
        string descriptionString = string.Format(
            LanguageContext.GetScriptLanguageEntry(info),
            "<color=white>" + notificationData.playerName + "</color>",
            "<color=white>" + notificationData.targetName + "</color>"
        );

        Sprite allianceSprite = ResourceManager.GetActionSpriteResource("icon_alliance");

        SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), descriptionString, allianceSprite);

        return notificationObject;
    }
}
