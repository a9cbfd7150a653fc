/*
 * Builds the notification shown when another player rescues a hero. It instantiates the icon
 * notification prefab under the given transform and fills it with a localized title, a message
 * naming the rescuer and the hero, an action icon and a hero thumbnail, then returns the new
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

using MeltaTro.Data;

//AllyRescue
public class AllyRescueSocialNotificationComponent : NotificationComponent<AllyRescueSocialNotification>
{
	[Translate("Ally Rescued Hero", false)] public const string title = "notification_social_ally_rescue_title";
	[Translate("{0} has rescued {1}", false)] public const string info = "notification_social_ally_rescue_info";

    public override GameObject GetNotificationUI(AllyRescueSocialNotification notificationData, Transform transform)
    {
    
        var notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicIconNotificationPrefab, transform );    
        var basicIconNotification = notificationUI.GetComponent<ComponentPanelBasicIconNotification>();
 
        
        // The rescuer's playerName fills {0} and the rescued hero's name fills {1} of the
        // localized template.
        string infoText = string.Format(LanguageContext.GetScriptLanguageEntry(info), notificationData.playerName, notificationData.hero.name);
        
        // The hero's numeric icon is cast to HeroAvatarType, and that value picks the thumbnail
        // sprite name.
        var thumbnailIcon = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)notificationData.hero.icon));
        var actionIcon = ResourceManager.GetActionSpriteResource("icon_hero");
        
        SetBasicIconNotificationData(notificationData, basicIconNotification, LanguageContext.GetScriptLanguageEntry(title), infoText, actionIcon, thumbnailIcon);

        return notificationUI;
    }
}
