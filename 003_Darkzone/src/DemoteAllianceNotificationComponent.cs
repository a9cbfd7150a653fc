/*
 * Builds the notification row for an alliance member being demoted. It instantiates the basic
 * notification prefab under the given transform and formats who was demoted, to which rank, and by
 * whom. It passes that text, the title and a demote icon to SetBasicNotificationData.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class DemoteAllianceNotificationComponent : NotificationComponent<AllianceRankNotification>
{
    [Translate("Member Demoted")]
    public const string title = "notification_demote_alliance_title";
    [Translate("<color=white>{0}</color> has been demoted to <color=white>{1}</color> by <color=white>{2}</color>.")]
    public const string info = "notification_demote_alliance_info";

    
    public override GameObject GetNotificationUI(AllianceRankNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification basicNotificationComponent = notificationObject.GetComponent<ComponentPanelBasicNotification>();
        

        // Placeholders are filled in this order: demoted member, new rank name, acting player.
        // newRank becomes display text through LanguageContextHelper.GetAllianceRankNameFromMold.
        string descriptionString = string.Format(
            LanguageContext.GetScriptLanguageEntry(info),
            notificationData.targetName,
            MeltaTro.Localization.LanguageContextHelper.GetAllianceRankNameFromMold(notificationData.newRank),
            notificationData.playerName
        );

        // Loads the demote icon from the alliance icon set, not the generic action sprite used by
        // most of the other alliance notifications here.
        Sprite demoteSprite = ResourceManager.GetAllianceIconSpriteResource("icon_alliance_demote");

        SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), descriptionString, demoteSprite);

        return notificationObject;
    }
}
