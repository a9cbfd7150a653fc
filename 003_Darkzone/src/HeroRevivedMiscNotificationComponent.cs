/*
 * Builds an icon card reporting that a hero was revived and how much experience was lost, with the
 * hero action icon on the left and the hero's thumbnail on the right.
 */
using UnityEngine;

using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class HeroRevivedMiscNotificationComponent : NotificationComponent<HeroRevivedMiscNotification>
{
    [Translate ("Hero Revived", false)]
    public const string title = "notification_hero_revived_title";
    [Translate ("{0} has been revived but has lost {1:n} xp", false)]
    public const string info = "notification_hero_revived_info";

    public override GameObject GetNotificationUI(HeroRevivedMiscNotification notificationData, Transform transform)
    {
        GameObject notificationInstance = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicIconNotificationPrefab, transform);
        ComponentPanelBasicIconNotification notification = notificationInstance.GetComponent<ComponentPanelBasicIconNotification>();

        // {0} is the hero's name. The lost experience arrives already shortened to a string by
        // TextUtils, and string.Format ignores format specifiers on strings, so the :n in the
        // template does not reformat it.
        string strInfo = string.Format(LanguageContext.GetScriptLanguageEntry(info), notificationData.hero.name, TextUtils.DisplayShortenedValue(notificationData.xpLost));
        // This is the same thumbnail path as the executed card: the icon value is cast to
        // HeroAvatarType and mapped to a sprite name.
        Sprite heroIconSprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)notificationData.hero.icon));

        Sprite sourceIcon = ResourceManager.GetActionSpriteResource("icon_hero");
        SetBasicIconNotificationData(notificationData, notification, LanguageContext.GetScriptLanguageEntry(title), strInfo, sourceIcon, heroIconSprite);

        return notificationInstance;
    }
}
