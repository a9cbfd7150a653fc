/*
 * Builds the notification row announcing that an alliance was created and naming the creating
 * player. It instantiates the basic notification prefab under the given transform and hands the
 * localized title, text and alliance icon to SetBasicNotificationData.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class CreateAllianceNotificationComponent : NotificationComponent<AllianceNotification>
{
    [Translate("Alliance Created")]
    public const string title = "notification_create_alliance_title";
    [Translate("The alliance has been created by {0}.")]
    public const string info = "notification_create_alliance_info";

    public override GameObject GetNotificationUI(AllianceNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification basicNotificationComponent = notificationObject.GetComponent<ComponentPanelBasicNotification>();

        // The name is wrapped in white color tags here because this info text has no tags of its
        // own around {0}.
        string descriptionString = string.Format(
            LanguageContext.GetScriptLanguageEntry(info),
            "<color=white>" + notificationData.playerName + "</color>"
        );

        Sprite allianceSprite = ResourceManager.GetActionSpriteResource("icon_alliance");

        SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), descriptionString, allianceSprite);

        return notificationObject;
    }
}
