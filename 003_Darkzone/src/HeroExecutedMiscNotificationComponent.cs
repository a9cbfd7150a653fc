/*
 * Builds an icon card reporting that one of the player's heroes was executed. The text carries the
 * hero's name and the captor's name, the hero action icon sits on the left and the hero's
 * thumbnail on the right.
 */
using UnityEngine;

using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class HeroExecutedMiscNotificationComponent : NotificationComponent<HeroExecutedMiscNotification>
{
    [Translate ("Hero Executed", false)]
    public const string title = "notification_hero_executed_title";
    [Translate ("{0} has been executed by {1}", false)]
    public const string info = "notification_hero_executed_info";

    public override GameObject GetNotificationUI(HeroExecutedMiscNotification notificationData, Transform transform)
    {
        GameObject notificationInstance = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicIconNotificationPrefab, transform);
        ComponentPanelBasicIconNotification notification = notificationInstance.GetComponent<ComponentPanelBasicIconNotification>();

        // {0} takes the hero's name and {1} the captor's name, as the notification carries them.
        string strInfo = string.Format(LanguageContext.GetScriptLanguageEntry(info), notificationData.hero.name, notificationData.captorName);
        // The hero's stored icon value is cast to HeroAvatarType to pick the thumbnail sprite
        // name, which is then loaded as the right-hand picture.
        Sprite heroIconSprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)notificationData.hero.icon));

        Sprite sourceIcon = ResourceManager.GetActionSpriteResource("icon_hero");
        SetBasicIconNotificationData(notificationData, notification, LanguageContext.GetScriptLanguageEntry(title), strInfo, sourceIcon, heroIconSprite);

        return notificationInstance;
    }
}
