/*
 * Builds the march notification for units returning from an alliance rally the player joined. A
 * march notification prefab is instantiated under the given transform, and the shared header,
 * coordinates and intent icon are filled in with coordinates reversed. The hero row and unit rows
 * are then added and their counts summed for the units header. The rewards section is always
 * hidden because this notification carries none.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Notification component for alert to player that joining rally units are returning
/// </summary>
public class JoinRallyReturningNotificationComponent : MarchNotificationComponent<MarchNotification>
{
	/// <summary>
	/// Fixed title with no format arguments, so it is used as returned by the language lookup.
	/// </summary>
	[Translate("Units From Alliance Rally Returning")]
	public const string title = "notification_rally_units_returning_deployment_title";

	/// <summary>
	/// Create notification UI from component and given data
	/// </summary>
	public override GameObject GetNotificationUI(MarchNotification notificationData, Transform transform)
	{
		var mainHudPanel = UIController.GetUIController().mainHudPanel;
		GameObject notificationObject = UnityUtils.InstantiateFromPrefab(mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification marchNotification = notificationObject.GetComponent<ComponentPanelMarchNotification>();

		// reverseCoords is true, so the start field shows the destination coordinates and the
		// target field shows the start coordinates.
		SetMarchNotificationData(notificationData, marchNotification, LanguageContext.GetScriptLanguageEntry(title), notificationData.intent, true);
		// AddHero contributes 1 when a hero is present and 0 otherwise; AddUnitList adds every
		// unit quantity, e.g. a hero plus units of 100 and 50 gives 151.
		long total = AddHero(marchNotification, notificationData.hero);
		total += AddUnitList(marchNotification, notificationData.units);
		marchNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + " <color=#9AD5FE><b>(" + TextUtils.DisplayShortenedValue(total) + ")</b></color>";
		// With no hero and an empty unit list the total stays 0 and the whole units section is
		// hidden.
		marchNotification.marchUnitsSection.SetActive(total > 0);
		marchNotification.marchRewardsSection.SetActive(false);

		return notificationObject;
	}
}
