/*
 * Builds the notification row for a member being kicked from the alliance. It instantiates the
 * basic notification prefab under the given transform, formats who kicked whom, and passes that
 * with the title and alliance icon to SetBasicNotificationData.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class KickAllianceNotificationComponent : NotificationComponent<AllianceTargetNotification>
{
    [Translate("Member Kicked")]
    public const string title = "notification_kick_alliance_title";
    [Translate("<color=white>{0}</color> has kicked <color=white>{1}</color> from the alliance.")]
    public const string info = "notification_kick_alliance_info";

    public override GameObject GetNotificationUI(AllianceTargetNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification basicNotificationComponent = notificationObject.GetComponent<ComponentPanelBasicNotification>();

        // Names go in bare because the info text already wraps both placeholders in color tags.
        // The acting player comes first and the kicked member second.
        string descriptionString = string.Format(
            LanguageContext.GetScriptLanguageEntry(info),
            notificationData.playerName,
            notificationData.targetName
        );

        Sprite allianceSprite = ResourceManager.GetActionSpriteResource("icon_alliance");

        SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), descriptionString, allianceSprite);

        return notificationObject;
    }
}
