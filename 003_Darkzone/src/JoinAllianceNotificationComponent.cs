/*
 * Builds the notification row announcing that a player joined the alliance. It instantiates the
 * basic notification prefab under the given transform and hands the localized title, the
 * name-filled text and the alliance icon to SetBasicNotificationData.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class JoinAllianceNotificationComponent : NotificationComponent<AllianceNotification>
{
    [Translate("New Member Joined")]
    public const string title = "notification_join_alliance_title";
    [Translate("{0} has joined the alliance.")]
    public const string info = "notification_join_alliance_info";

    public override GameObject GetNotificationUI(AllianceNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification basicNotificationComponent = notificationObject.GetComponent<ComponentPanelBasicNotification>();

        // The name is wrapped in white here because the info text leaves {0} untagged.
        string descriptionString = string.Format(
            LanguageContext.GetScriptLanguageEntry(info),
            "<color=white>" + notificationData.playerName + "</color>"
        );

        Sprite allianceSprite = ResourceManager.GetActionSpriteResource("icon_alliance");

        SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), descriptionString, allianceSprite);

        return notificationObject;
    }
}
