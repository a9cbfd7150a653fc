/*
 * Builds the hero levelup notification, which has a button alongside the hero thumbnail. After the
 * shared data is set, the button is enabled and wired to open the hero skill panel only when the
 * current hero has general skill points to spend. Otherwise it stays disabled and gets no
 * listener.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

using MeltaTro.Data;

public class HeroLevelupProgressNotificationComponent : NotificationComponent<HeroLevelupProgressNotification>
{
	[Translate("Hero Levelup", false)] public const string heroLevelupTitle = "notification_hero_levelup_title";
	[Translate("{0} is now level {1}", false)] public const string heroLevelupInfo = "notification_hero_levelup";
	[Translate("Assign Points", false)] public const string buttonText = "notification_hero_assign_points";
	
    public override GameObject GetNotificationUI(HeroLevelupProgressNotification notificationData, Transform transform)
    {
        var notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicButtonAndIconNotificationPrefab, transform );
        var notificationPanel = notificationUI.GetComponent<ComponentPanelBasicButtonAndIconNotification>();

        // heroName fills {0} and the new level fills {1}.
        string info = string.Format(LanguageContext.GetScriptLanguageEntry(heroLevelupInfo), notificationData.heroName, notificationData.level);

        var thumbnailIcon = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)notificationData.heroIcon.Value));
        var actionIcon = ResourceManager.GetActionSpriteResource("icon_hero");
        
        SetBasicButtonAndIconNotificationData(notificationData, notificationPanel, LanguageContext.GetScriptLanguageEntry(heroLevelupTitle), info, actionIcon, thumbnailIcon, LanguageContext.GetScriptLanguageEntry(buttonText));

        // The button state follows the player's current hero at build time, not the hero named in
        // the notification. Example: with no current hero or 0 available points the button is
        // disabled; with 2 points it becomes primary active.
        var hero = Player.GetCurrentHero();
        if( hero == null || hero.GetAvailableGeneralSkillPoints() <= 0 )
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, notificationPanel.button);
        else
        {
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, notificationPanel.button);
            notificationPanel.button.onClick.AddListener(this.OnButtonPress);
        }

        return notificationUI;
    }

    /// <summary>
    /// Opens the hero skill panel through ActivityManager. It is attached only to enabled buttons.
    /// </summary>
    public void OnButtonPress()
    {
        var uiController = UIController.GetUIController();
        ActivityManager.Show(uiController.mainHudPanel.heroPanel.heroSkillPanel);
    }
}
