using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Notification component for alert to player that friendly march has arrived in some way
/// </summary>
public class ReceivedAssistMarchNotificationComponent : MarchNotificationComponent<MarchNotification>
{
	[Translate("Assist Deployment Arrived From {0}")]
	public const string title = "notification_received_assist_march_title";

	/// <summary>
	/// Create notification UI from component and given data
	/// </summary>
	public override GameObject GetNotificationUI(MarchNotification notificationData, Transform transform)
	{
		var mainHudPanel = UIController.GetUIController().mainHudPanel;
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification marchNotification = notificationUI.GetComponent<ComponentPanelMarchNotification>();

		// The sender's owner name fills {0}. string.Format throws if the template holds a
		// placeholder beyond {0}.
		SetMarchNotificationData(notificationData, marchNotification, string.Format(
			LanguageContext.GetScriptLanguageEntry(title), notificationData.ownerName), notificationData.intent, false);

		// Special handling for player data since data is coming from notification instead
		marchNotification.title.color = TextUtils.friendlyColor;

		// Player owner data
		long total = AddHero(marchNotification, notificationData.hero);
		total += AddUnitList(marchNotification, notificationData.units);
		// The count uses the shared highlight color helper instead of the inline hex that the
		// other cards use.
		marchNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + TextUtils.AddColorTags(" <b>(" + TextUtils.DisplayShortenedValue(total) + ")</b>", TextUtils.highlightedHex);
		marchNotification.marchUnitsSection.SetActive(total > 0);
		marchNotification.marchRewardsSection.SetActive(false);

		return notificationUI;
	}
}
