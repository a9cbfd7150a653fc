/*
 * Builds the notification row for an alliance member's name change. It instantiates the basic
 * notification prefab under the given transform, formats the old and new names into the localized
 * info, and passes it with the title and alliance icon to SetBasicNotificationData.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class NameChangeAllianceNotificationComponent : NotificationComponent<NameChangeAllianceNotification>
{
    [Translate("Member Name Changed")]
    public const string title = "notification_name_change_alliance_title";
    [Translate("<color=white>{0}</color> has changed their name to <color=white>{1}</color>.")]
    public const string info = "notification_name_change_alliance_info";

    public override GameObject GetNotificationUI(NameChangeAllianceNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification basicNotificationComponent = notificationObject.GetComponent<ComponentPanelBasicNotification>();

        // oldName fills {0} and playerName, the current name, fills {1}. For example, "Ash" and
        // "Birch" give "Ash has changed their name to Birch."
        string descriptionString = string.Format(
            LanguageContext.GetScriptLanguageEntry(info),
            notificationData.oldName,
            notificationData.playerName
        );

        Sprite allianceSprite = ResourceManager.GetActionSpriteResource("icon_alliance");

        SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), descriptionString, allianceSprite);

        return notificationObject;
    }
}
