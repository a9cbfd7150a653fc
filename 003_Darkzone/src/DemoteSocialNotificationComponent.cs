/*
 * Builds the alliance demotion notification on the plain notification prefab with the alliance
 * action icon, and returns the new object placed under the given transform.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

using MeltaTro.Data;

//Demote
public class DemoteSocialNotificationComponent : NotificationComponent<DemoteSocialNotification>
{
	[Translate("Alliance Demotion", false)] public const string title = "notification_social_demote_title";
	[Translate("You have been demoted to <color=white>{0}</color> in <color=white>{1}</color> by <color=white>{2}</color>.", false)] public const string info = "notification_social_demote_info";

    public override GameObject GetNotificationUI(DemoteSocialNotification notificationData, Transform transform)
    {
    
        var notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab,transform);
        var basicNotification = notificationUI.GetComponent<ComponentPanelBasicNotification>();
        
        // Despite its name, newRank holds the localized message template here and is then
        // overwritten with the finished message.
        var newRank = LanguageContext.GetScriptLanguageEntry(info);
        // Argument order follows the template: {0} is the rank name derived from newRank.Subtype,
        // {1} is the alliance name, and {2} is playerName, the member the message says did the
        // demoting.
        newRank = string.Format(newRank, MeltaTro.Localization.LanguageContextHelper.GetAllianceRankNameFromMold(notificationData.newRank.Subtype), notificationData.allianceName, notificationData.playerName);
               
        var actionIcon = ResourceManager.GetActionSpriteResource("icon_alliance");

        SetBasicNotificationData(notificationData, basicNotification, LanguageContext.GetScriptLanguageEntry(title), newRank, actionIcon);
        return notificationUI;
    }
}
