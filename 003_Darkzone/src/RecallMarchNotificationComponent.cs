/*
 * Builds the march notification shown when a friend recalls a march. The title is formatted with
 * the name of the target's owner. The shared header data is set with coordinates in sent order.
 * Hero and unit rows are added and totalled for the units header, the rewards section is hidden,
 * and the notification is asked to start collapsed.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Notification component for alert to player that friend has recalled their march
/// </summary>
public class RecallMarchNotificationComponent : MarchNotificationComponent<RecallMarchNotification>
{
	/// <summary>
	/// {0} is filled with the notification's targetOwnerName.
	/// </summary>
	[Translate("March From {0} Recalled")]
	public const string title = "notification_recall_march_title";

	/// <summary>
	/// Create notification UI from component and given data
	/// </summary>
	public override GameObject GetNotificationUI(RecallMarchNotification notificationData, Transform transform)
	{
		var mainHudPanel = UIController.GetUIController().mainHudPanel;
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification marchNotification = notificationUI.GetComponent<ComponentPanelMarchNotification>();

		// reverseCoords false keeps start coordinates in the start field and destination
		// coordinates in the target field.
		SetMarchNotificationData(notificationData, marchNotification, string.Format(
			LanguageContext.GetScriptLanguageEntry(title), notificationData.targetOwnerName), notificationData.intent, false);

		// The total adds 1 for a hero plus every unit quantity, e.g. a hero and 40 units gives 41.
		long total = AddHero(marchNotification, notificationData.hero);
		total += AddUnitList(marchNotification, notificationData.units);
		marchNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + " <color=#9AD5FE><b>(" + TextUtils.DisplayShortenedValue(total) + ")</b></color>";
		// The units section is hidden when the total is zero.
		marchNotification.marchUnitsSection.SetActive(total > 0);
		marchNotification.marchRewardsSection.SetActive(false);

		// Requests the collapsed state of the panel through SetExpanded(false).
		marchNotification.SetExpanded(false);

		return notificationUI;
	}
}
