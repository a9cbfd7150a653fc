/*
 * Builds the HUD notification for a hero that has returned. It instantiates the basic icon
 * notification prefab under the given transform and formats the localized message with the hero's
 * name and the captor's name. It then passes the hero's thumbnail and a fixed hero action icon to
 * the base class's SetBasicIconNotificationData, which fills the panel.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;

public class HeroReturnedMarchNotificationComponent : MarchNotificationComponent<CapturedHeroMarchNotification> {

    [Translate("Hero Returned")]
    public const string title = "notification_hero_returned_title";
    [Translate("{0} has returned")]
    public const string info = "notification_hero_returned_info";

    public HeroReturnedMarchNotificationComponent() {

    }

    public override GameObject GetNotificationUI(CapturedHeroMarchNotification notificationData, Transform transform) {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicIconNotificationPrefab, transform);
        ComponentPanelBasicIconNotification theNotification = notificationObject.GetComponent<ComponentPanelBasicIconNotification>();

        string messageString = string.Format(LanguageContext.GetScriptLanguageEntry(info), notificationData.hero.name, notificationData.captorName);

        // The hero's numeric icon is cast to HeroAvatarType so EnumUtils can map it to a thumbnail
        // sprite name, which ResourceManager then loads.
        Sprite heroSprite = ResourceManager.GetHeroThumbnailSpriteResource( EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)notificationData.hero.icon) );
        Sprite actionSprite = ResourceManager.GetActionSpriteResource("icon_hero");

        SetBasicIconNotificationData(notificationData, theNotification, LanguageContext.GetScriptLanguageEntry(title), messageString, actionSprite, heroSprite);

        return notificationObject;
    }
}
