/*
 * Builds the notification row announcing a new alliance leader. It instantiates the basic
 * notification prefab under the given transform and formats who became leader and who made them
 * leader. It passes the text with the title and alliance icon to SetBasicNotificationData.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class LeaderAllianceNotificationComponent : NotificationComponent<AllianceTargetNotification>
{
    [Translate("New Leader")]
    public const string title = "notification_leader_alliance_title";
    [Translate("{0} has been made leader of the alliance by {1}.")]
    public const string info = "notification_leader_alliance_info";

   
    public override GameObject GetNotificationUI(AllianceTargetNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification basicNotificationComponent = notificationObject.GetComponent<ComponentPanelBasicNotification>();

        // A null or empty acting name falls back to the localized support_text entry, so a blank
        // playerName shows that entry in {1}.
        string leaderName = string.IsNullOrEmpty(notificationData.playerName) ? LanguageContext.GetScriptLanguageEntry("support_text") : notificationData.playerName;
        
        // The new leader fills {0} and the acting player fills {1}. Both are wrapped in white here
        // because the info text carries no tags.
        string descriptionString = string.Format(
            LanguageContext.GetScriptLanguageEntry(info),
            "<color=white>" + notificationData.targetName + "</color>",
            "<color=white>" + leaderName + "</color>"
            
        );

        Sprite allianceSprite = ResourceManager.GetActionSpriteResource("icon_alliance");

        SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), descriptionString, allianceSprite);

        return notificationObject;
    }
}
