/*
 * Builds the notification shown when another player's delivery of resources arrives. It uses the
 * delivery-received prefab rather than the march prefab, so the unread styling, title and time
 * text are set here directly instead of through SetMarchNotificationData. The sender's name is
 * followed by an alliance tag colored by whether it matches the player's own alliance. Then one
 * currency panel is added for each delivered currency.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Notification component for alert to player that delivery has arrived
/// </summary>
public class ReceivedDeliveryMarchNotificationComponent : MarchNotificationComponent<MarchNotification>
{
	/// <summary>
	/// {0} receives the sender's name plus the optional colored alliance tag.
	/// </summary>
	[Translate("{0} sent you resources!")]
	public const string info = "notification_received_delivery_march_info";

    /// <summary>
    /// Create notification UI from component and given data
    /// </summary>
    public override GameObject GetNotificationUI(MarchNotification notificationData, Transform transform)
	{
		var mainHudPanel = UIController.GetUIController().mainHudPanel;
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(mainHudPanel.notificationsPanel.deliveryReceivedNotificationPrefab, transform);
		ComponentPanelDeliveryReceivedNotification deliveryReceived = notificationUI.GetComponent<ComponentPanelDeliveryReceivedNotification>();

		// Unread notifications get bold text, a highlighted time label and the new indicator; read
		// ones keep the prefab's styling.
		if (!notificationData.notification.Read)
		{
			deliveryReceived.title.fontStyle = FontStyle.Bold;
			deliveryReceived.info.fontStyle = FontStyle.Bold;
			deliveryReceived.timeLabel.fontStyle = FontStyle.Bold;
			deliveryReceived.timeLabel.color = TextUtils.highlightedColor;
			deliveryReceived.newIndicator.gameObject.SetActive(true);
		}

		deliveryReceived.title.color = TextUtils.friendlyColor;
		deliveryReceived.title.text = LanguageContext.GetScriptLanguageEntry("delivery_received");
		deliveryReceived.timeLabel.text = string.Format(
			LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notificationData.notification.SentTime));
		// IsAllyMarch is false when the player has no alliance or the tags differ, so such senders
		// get the enemy color.
		string allyColor = IsAllyMarch(notificationData.allianceTag) ? TextUtils.friendlyHex : TextUtils.enemyHex;
		// A null or empty tag adds nothing; otherwise, for example, tag "ABC" becomes " [ABC]"
		// wrapped in the chosen color.
		string allianceTagText = string.IsNullOrEmpty(notificationData.allianceTag) ? string.Empty : TextUtils.AddColorTags(" [" + notificationData.allianceTag + "]", allyColor);
		deliveryReceived.info.text = string.Format(LanguageContext.GetScriptLanguageEntry(info), TextUtils.AddColorTags(notificationData.ownerName, TextUtils.mainHex) + allianceTagText);
		// Panels are added in list order under currencyPanel, and SetReward fills each one from
		// its currency.
		foreach (Currency currency in notificationData.currencies)
		{
			GameObject currencyObject = UnityUtils.Instantiate2D(deliveryReceived.currentComponent, deliveryReceived.currencyPanel.gameObject);
			CurrencyRewardPanel componentPanelCurrency = currencyObject.GetComponent<CurrencyRewardPanel>();
			componentPanelCurrency.SetReward(currency);
		}

		return notificationUI;
	}

}
