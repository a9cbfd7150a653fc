/*
 * Builds the notification shown when another player upgrades one of your buildings. It uses the
 * plain notification prefab with the alliance action icon and no thumbnail. The message names the
 * upgrading player and the building, and falls back to a generic word when no building is known.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

using MeltaTro.Data;

//AllyUpgrade
public class AllyUpgradeSocialNotificationComponent : NotificationComponent<AllyUpgradeSocialNotification>
{
	
	[Translate("Building Upgrade", false)]	public const string title = "notification_social_ally_upgrade_title";
	[Translate("<color=white>{0}</color> has upgraded your <color=white>{1}</color>!", false)]	public const string info = "notification_social_ally_upgrade_info";
	/// <summary>
	/// Fallback text for {1} when the notification carries no structure.
	/// </summary>
	[Translate("Building", false)]	public const string buildingString = "notification_social_ally_upgrade_building";

    public override GameObject GetNotificationUI(AllyUpgradeSocialNotification notificationData, Transform transform)
    {
    
        var notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab,transform);
        var basicNotification = notificationUI.GetComponent<ComponentPanelBasicNotification>();
       
        string formattedString = string.Empty;
        
        // A known structure's name is looked up among server language entries, while the fallback
        // "Building" text is a script entry. Either way it fills {1}, and playerName fills {0}.
        if( notificationData.structure != null ) {       
            formattedString = string.Format(LanguageContext.GetScriptLanguageEntry(info), notificationData.playerName, LanguageContext.GetServerLanguageEntry(notificationData.structure.Name));
        } else {
            formattedString = string.Format(LanguageContext.GetScriptLanguageEntry(info), notificationData.playerName, LanguageContext.GetScriptLanguageEntry(buildingString));
        }
        
        var actionIcon = ResourceManager.GetActionSpriteResource("icon_alliance");
        SetBasicNotificationData(notificationData, basicNotification, LanguageContext.GetScriptLanguageEntry(title), formattedString, actionIcon);
        return notificationUI;

    }
}
