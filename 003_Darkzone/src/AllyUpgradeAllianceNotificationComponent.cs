/*
 * Builds the notification row for an ally upgrading another player's outpost. It instantiates the
 * basic notification prefab under the given transform, fills the four placeholders of the info
 * key, and passes the title, text and alliance icon to SetBasicNotificationData.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class AllyUpgradeAllianceNotificationComponent : NotificationComponent<AllyUpgradeAllianceNotification>
{
    [Translate("Outpost Upgraded")]
    public const string title = "notification_ally_upgrade_alliance_title";
    [Translate("<color=white>{0}</color> has upgraded <color=white>{1}'s Outpost</color> at <color=white>({2}, {3})</color>.")]
    public const string info = "notification_ally_upgrade_alliance_info";

    public override GameObject GetNotificationUI(AllyUpgradeAllianceNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification basicNotificationComponent = notificationObject.GetComponent<ComponentPanelBasicNotification>();

        // Arguments follow placeholder order: upgrading player, outpost owner, X, then Y. For
        // example, cityX 120 and cityY 45 render as "(120, 45)", with the color tags coming from
        // the translated text.
        string descriptionString = string.Format(
            LanguageContext.GetScriptLanguageEntry(info),
            notificationData.playerName,
            notificationData.targetName,
            notificationData.cityX,
            notificationData.cityY
        );

        Sprite allianceSprite = ResourceManager.GetActionSpriteResource("icon_alliance");

        SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), descriptionString, allianceSprite);

        return notificationObject;
    }
}
