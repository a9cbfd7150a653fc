/*
 * Builds the march notification shown when units stationed with another player are on their way
 * back. The title names that player through targetOwnerName. The shared header is set with
 * coordinates reversed. Hero and unit rows are added and counted for the units header, and the
 * rewards section is hidden.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Notification component for alert to player that station return march is on it's way
/// </summary>
public class StationReturningMarchNotificationComponent : MarchNotificationComponent<StationReturningMarchNotification>
{
	/// <summary>
	/// {0} is the owner of the place where the units were stationed.
	/// </summary>
	[Translate("Units Stationed With {0} Returning")]
	public const string title = "notification_station_returning_march_title";

	/// <summary>
	/// Create notification UI from component and given data
	/// </summary>
	public override GameObject GetNotificationUI(StationReturningMarchNotification notificationData, Transform transform)
	{
		var mainHudPanel = UIController.GetUIController().mainHudPanel;
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification marchNotification = notificationUI.GetComponent<ComponentPanelMarchNotification>();

		// reverseCoords true shows the destination in the start field and the march's start in the
		// target field.
		SetMarchNotificationData(notificationData, marchNotification, string.Format(
			LanguageContext.GetScriptLanguageEntry(title), notificationData.targetOwnerName), notificationData.intent, true);

		// The hero adds 1 and each unit adds its quantity, e.g. a hero with units of 10 and 20
		// gives 31.
		long total = AddHero(marchNotification, notificationData.hero);
		total += AddUnitList(marchNotification, notificationData.units);
		marchNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + " <color=#9AD5FE><b>(" + TextUtils.DisplayShortenedValue(total) + ")</b></color>";
		// A total of zero hides the units section entirely.
		marchNotification.marchUnitsSection.SetActive(total > 0);
		marchNotification.marchRewardsSection.SetActive(false);

		return notificationUI;
	}
}
