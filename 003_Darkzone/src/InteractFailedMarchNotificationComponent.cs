/*
 * Builds the HUD notification for a march that failed. The title is fixed, the error value is
 * turned into a description shown as additional info, and the hero and units that marched are
 * listed with no rewards section.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Data;

public class InteractFailedMarchNotificationComponent : MarchNotificationComponent<InteractFailedMarchNotification>
{
    [Translate("March Failed")]
    public const string title = "notification_interact_failed_march_title";

    public InteractFailedMarchNotificationComponent() {

    }

    public override GameObject GetNotificationUI(InteractFailedMarchNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
        ComponentPanelMarchNotification markNotification = notificationObject.GetComponent<ComponentPanelMarchNotification>();
        SetMarchNotificationData(notificationData, markNotification, LanguageContext.GetScriptLanguageEntry(title), notificationData.intent, false);
        // ErrorDescriptions maps the notification's error value to the text shown in the panel's
        // additional info line.
        markNotification.SetAdditionalInfo(ErrorDescriptions.Instance.Get(notificationData.error));
        // Setup Units/Hero
        long marchSize = AddHero(markNotification, notificationData.hero);
        marchSize += AddUnitList(markNotification, notificationData.units);

        // The units header and section follow the same rule as the other march notifications: the
        // section is shown only when the summed size is positive.
        markNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + " <color=#9AD5FE><b>(" + TextUtils.DisplayShortenedValue(marchSize) + ")</b></color>";
        markNotification.marchUnitsSection.SetActive(marchSize > 0);

        // Setup Rewards
        markNotification.marchRewardsSection.SetActive(false);

        return notificationObject;
    }
}
