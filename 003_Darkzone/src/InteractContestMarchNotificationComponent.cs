/*
 * Builds the HUD notification for a finished contest march. It adds a line reporting which side is
 * ahead and by how much, alongside the hero and unit list. The panel is then collapsed.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Utils;
using UnityEngine;

public class InteractContestMarchNotificationComponent : MarchNotificationComponent<InteractContestMarchNotification>
{
    [Translate("Contest Complete")]
    public const string titleTag = "notification_march_interact_contest_title";
    [Translate("Your Alliance controls: {0}")]
    public const string allianceAdditionalInfo = "notification_march_interact_contest_alliance_additional_info";
    [Translate("Enemy Alliance current: {0}")]
    public const string enemyAdditionalInfo = "notification_march_interact_contest_enemy_additional_info";

    public InteractContestMarchNotificationComponent() {

    }

    public override GameObject GetNotificationUI(InteractContestMarchNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
        ComponentPanelMarchNotification markNotification = notificationObject.GetComponent<ComponentPanelMarchNotification>();

        SetMarchNotificationData(notificationData, markNotification, LanguageContext.GetScriptLanguageEntry(titleTag), notificationData.intent, false);

        // remaining is read on a scale centered on 1000. Above 1000 the enemy share is (remaining
        // - 1000) / 10; otherwise the alliance share is (1000 - remaining) / 10. For example, 1600
        // gives the enemy 60, 400 gives the alliance 60, and exactly 1000 reports the alliance at
        // 0.
        if (notificationData.remaining > 1000)
        {
            string message = string.Format(LanguageContext.GetScriptLanguageEntry(enemyAdditionalInfo), CostUtils.DisplayPercentageUnsigned((notificationData.remaining - 1000) / 10));
            markNotification.SetAdditionalInfo(message);
        }
        else
        {
            string message = string.Format(LanguageContext.GetScriptLanguageEntry(allianceAdditionalInfo), CostUtils.DisplayPercentageUnsigned((1000 - notificationData.remaining) / 10));
            markNotification.SetAdditionalInfo(message);
        }

        // Setup Units/Hero
        long marchSize = AddHero(markNotification, notificationData.hero);
        marchSize += AddUnitList(markNotification, notificationData.units);

        markNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + " <color=#9AD5FE><b>(" + TextUtils.DisplayShortenedValue(marchSize) + ")</b></color>";
        markNotification.marchUnitsSection.SetActive(marchSize > 0);

        // Setup Rewards
        markNotification.marchRewardsSection.SetActive(false);

        // Collapsing happens last, after every section has been filled.
        markNotification.SetExpanded(false);
        return notificationObject;
    }
}
