/*
 * Builds the notification row announcing that a member left the alliance. It instantiates the
 * basic notification prefab under the given transform and passes the localized title, the
 * name-filled text and the alliance icon to SetBasicNotificationData.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class LeaveAllianceNotificationComponent : NotificationComponent<AllianceNotification>
{
    [Translate("Member Left")]
    public const string title = "notification_leave_alliance_title";
    [Translate("<color=white>{0}</color> has left the alliance.")]
    public const string info = "notification_leave_alliance_info";

    public override GameObject GetNotificationUI(AllianceNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification basicNotificationComponent = notificationObject.GetComponent<ComponentPanelBasicNotification>();

        // playerName is passed without tags because the info text already colors {0} white.
        string descriptionString = string.Format(
            LanguageContext.GetScriptLanguageEntry(info),
            notificationData.playerName
        );

        Sprite allianceSprite = ResourceManager.GetActionSpriteResource("icon_alliance");

        SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), descriptionString, allianceSprite);

        return notificationObject;
    }
}
