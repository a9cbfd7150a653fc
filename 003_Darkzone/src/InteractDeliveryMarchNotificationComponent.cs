/*
 * Builds the HUD notification for a trade delivery the player sent. The title names the receiving
 * owner in the friendly color, the units section is hidden, and the delivered currencies fill the
 * rewards section.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;

public class InteractDeliveryMarchNotificationComponent : MarchNotificationComponent<InteractDeliveryMarchNotification>
{
    [Translate("Trade Sent To {0}")]
    public const string title = "notification_interact_delivery_march_title";
    [Translate("Resources:")]
    public const string rewardHeading = "notification_interact_delivery_march_reward_title";

    public InteractDeliveryMarchNotificationComponent() {

    }

    public override GameObject GetNotificationUI(InteractDeliveryMarchNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
        ComponentPanelMarchNotification markNotification = notificationObject.GetComponent<ComponentPanelMarchNotification>();

        SetMarchNotificationData(notificationData, markNotification, string.Format(LanguageContext.GetScriptLanguageEntry(title), notificationData.targetOwnerName), notificationData.intent, false);
        markNotification.title.color = TextUtils.friendlyColor;

        // Setup Units/Hero
        markNotification.marchUnitsSection.SetActive(false);

        // Setup Rewards
        markNotification.marchRewardsHeader.text = LanguageContext.GetScriptLanguageEntry(rewardHeading);
        // The count returned by AddCurrencyRewardList decides visibility: when no currencies are
        // added, the rewards section is hidden.
        int rewardCount = AddCurrencyRewardList(markNotification, notificationData.currencies, 1L);
        markNotification.marchRewardsSection.SetActive(rewardCount > 0);

        return notificationObject;
    }
}
