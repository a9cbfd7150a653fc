/*
 * Builds the notification row for an alliance member being promoted. It instantiates the basic
 * notification prefab under the given transform and formats who was promoted, to which rank, and
 * by whom. It passes that text, the title and a promote icon to SetBasicNotificationData.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class PromoteAllianceNotificationComponent : NotificationComponent<AllianceRankNotification>
{
    [Translate("Member Promoted")]
    public const string title = "notification_promote_alliance_title";
    [Translate("<color=white>{0}</color> has been promoted to <color=white>{1}</color> by <color=white>{2}</color>.")]
    public const string info = "notification_promote_alliance_info";

    
    public override GameObject GetNotificationUI(AllianceRankNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        // A null or empty acting name becomes the literal "Support". That text is used as written
        // and not looked up through LanguageContext, unlike the fallback in the leader
        // notification.
        string playerName = string.IsNullOrEmpty(notificationData.playerName) ? "Support" : notificationData.playerName;
        ComponentPanelBasicNotification basicNotificationComponent = notificationObject.GetComponent<ComponentPanelBasicNotification>();

        // Placeholders are filled in this order: promoted member, rank name from
        // GetAllianceRankNameFromMold, then the acting name after its fallback.
        string descriptionString = string.Format(
            LanguageContext.GetScriptLanguageEntry(info),
            notificationData.targetName,
            MeltaTro.Localization.LanguageContextHelper.GetAllianceRankNameFromMold(notificationData.newRank),
            playerName
        );

        // Loads the promote icon from the alliance icon set, not the generic action sprite.
        Sprite promoteSprite = ResourceManager.GetAllianceIconSpriteResource("icon_alliance_promote");

        SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), descriptionString, promoteSprite);

        return notificationObject;
    }
}
