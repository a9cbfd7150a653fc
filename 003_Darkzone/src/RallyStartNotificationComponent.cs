/*
 * Builds the march notification shown when a rally has been deployed. A march notification prefab
 * is instantiated, and the shared title, time, coordinates and intent icon are set with
 * coordinates reversed. The hero and unit rows are added, and their combined count is written into
 * the units header. The rewards section is hidden because a rally start has no rewards to list.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Notification component for alert to player that a rally has been deployed
/// </summary>
public class RallyStartNotificationComponent : MarchNotificationComponent<MarchNotification>
{
	/// <summary>
	/// Fixed title without placeholders, looked up by this key at display time.
	/// </summary>
	[Translate("Rally Deployed")]
	public const string title = "notification_rally_deployed_deployment_title";

    /// <summary>
    /// Create notification UI from component and given data
    /// </summary>
    public override GameObject GetNotificationUI(MarchNotification notificationData, Transform transform)
	{
		var mainHudPanel = UIController.GetUIController().mainHudPanel;
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification marchNotification = notificationUI.GetComponent<ComponentPanelMarchNotification>();

		// reverseCoords true swaps the fields: the start field shows the destination, and the
		// target field shows the march's start.
		SetMarchNotificationData(notificationData, marchNotification, LanguageContext.GetScriptLanguageEntry(title), notificationData.intent, true);
		// The hero row adds 1 to the total, and each unit adds its quantity, e.g. no hero and
		// units 200 and 300 gives 500.
		long total = AddHero(marchNotification, notificationData.hero);
		total += AddUnitList(marchNotification, notificationData.units);
		marchNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + " <color=#9AD5FE><b>(" + TextUtils.DisplayShortenedValue(total) + ")</b></color>";
		// With neither a hero nor units the total is 0 and the units section is hidden.
		marchNotification.marchUnitsSection.SetActive(total > 0);
		marchNotification.marchRewardsSection.SetActive(false);

		return notificationUI;
	}
}
