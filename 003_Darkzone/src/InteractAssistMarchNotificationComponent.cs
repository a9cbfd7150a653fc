/*
 * Builds the HUD notification for an assist deployment the player sent. The march panel gets a
 * friendly-colored title naming the target owner, and a units section listing the hero and units
 * with their combined size. The rewards section is hidden.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;

public class InteractAssistMarchNotificationComponent : MarchNotificationComponent<InteractAssistMarchNotification>
{
    [Translate("Assist Deployment Sent To {0}")]
    public const string title = "notification_interact_assist_march_title";

    public InteractAssistMarchNotificationComponent() {

    }

    public override GameObject GetNotificationUI(InteractAssistMarchNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
        ComponentPanelMarchNotification markNotification = notificationObject.GetComponent<ComponentPanelMarchNotification>();

        SetMarchNotificationData(notificationData, markNotification, string.Format(LanguageContext.GetScriptLanguageEntry(title), notificationData.targetOwnerName), notificationData.intent, false);
        markNotification.title.color = TextUtils.friendlyColor;

        // Setup Units/Hero
        long marchSize = AddHero(markNotification, notificationData.hero);
        marchSize += AddUnitList(markNotification, notificationData.units);

        markNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + " <color=#9AD5FE><b>(" + TextUtils.DisplayShortenedValue(marchSize) + ")</b></color>";
        markNotification.marchUnitsSection.SetActive(marchSize > 0);

        // Setup Rewards
        markNotification.marchRewardsSection.SetActive(false);

        return notificationObject;
    }
}
