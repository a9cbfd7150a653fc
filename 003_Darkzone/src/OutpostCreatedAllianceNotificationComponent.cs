/*
 * Builds the notification row for a member constructing a structure for the alliance. It
 * instantiates the basic notification prefab under the given transform and formats who built what
 * and where. It passes that text with the title and alliance icon to SetBasicNotificationData.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class OutpostCreatedAllianceNotificationComponent : NotificationComponent<OutpostCreatedAllianceNotification>
{
    [Translate("Outpost Constructed")]
    public const string title = "notification_outpost_created_alliance_title";
    [Translate("<color=white>{0}</color> has constructed an <color=white>{1}</color> at <color=white>({2}, {3})</color>.")]
    public const string info = "notification_outpost_created_alliance_info";

    public override GameObject GetNotificationUI(OutpostCreatedAllianceNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification basicNotificationComponent = notificationObject.GetComponent<ComponentPanelBasicNotification>();

        // structureSubtype becomes a display name through
        // LanguageContextHelper.GetStructureNameFromMold. destinationX and destinationY fill the
        // coordinate pair, so 30 and 75 give "(30, 75)".
        string descriptionString = string.Format(
            LanguageContext.GetScriptLanguageEntry(info),
            notificationData.playerName,
            MeltaTro.Localization.LanguageContextHelper.GetStructureNameFromMold(notificationData.structureSubtype),
            notificationData.destinationX,
            notificationData.destinationY
        );

        Sprite allianceSprite = ResourceManager.GetActionSpriteResource("icon_alliance");

        SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), descriptionString, allianceSprite);

        return notificationObject;
    }
}
