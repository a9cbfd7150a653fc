using MeltaTro.Data;
using MeltaTro.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Notification component for alert to player that friendly march has arrived in some way
/// </summary>
public class ReceivedJoinRallyNotificationComponent : MarchNotificationComponent<ReceivedJoinRallyNotification>
{
	[Translate("Rally Deployment Arrived From {0}")]
	public const string title = "notification_received_join_rally_deployment_title";

	/// <summary>
	/// Create notification UI from component and given data
	/// </summary>
	public override GameObject GetNotificationUI(ReceivedJoinRallyNotification notificationData, Transform transform)
	{
		var mainHudPanel = UIController.GetUIController().mainHudPanel;
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification marchNotification = notificationUI.GetComponent<ComponentPanelMarchNotification>();

		// SafeFormat is used here for the owner name, while the sibling cards use string.Format.
		SetMarchNotificationData(notificationData, marchNotification, StringUtils.SafeFormat(
			LanguageContext.GetScriptLanguageEntry(title), notificationData.ownerName), notificationData.intent, false);

        //Special handling for getting the owner name and displaying it
        marchNotification.title.color = TextUtils.friendlyColor;

        // Player owner data
        long total = AddHero(marchNotification, notificationData.hero);
		total += AddUnitList(marchNotification, notificationData.units);
		// The header shows the hero plus the unit total.
		marchNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + TextUtils.AddColorTags(" <b>(" + TextUtils.DisplayShortenedValue(total) + ")</b>", TextUtils.highlightedHex);
		marchNotification.marchUnitsSection.SetActive(total > 0);
		marchNotification.marchRewardsSection.SetActive(false);

		return notificationUI;
	}
}
