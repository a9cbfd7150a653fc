/*
 * Builds the basic HUD notification shown when one of the player's cities or outposts is
 * demolished. The data's subtype picks between the city and outpost wording. For outposts the body
 * names the structure found from the core structure subtype. The title, the body (with the map
 * coordinates) and the destroy-attack icon are then passed to SetBasicNotificationData on a
 * freshly instantiated basic notification prefab.
 */
using System;
using MeltaTro.Data;
using MeltaTro.Localization;
using BelsaNex.ClientUnity.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Utils;
using UnityEngine;

/// <summary>
/// Notification component for alert to player that one of their cities or outposts was demolished
/// </summary>
public class CityDemolishedMiscNotificationComponent : NotificationComponent<CityDemolishedMiscNotification>
{
	/// <summary>
	/// Title template whose {0} receives the localized city or outpost word chosen from the
	/// subtype.
	/// </summary>
	[Translate("{0} Demolished")]
	public const string title = "notification_city_demolished_misc_title";
	/// <summary>
	/// Body template: {0} is the structure or city label, and {1} and {2} are the x and y
	/// coordinates from the notification.
	/// </summary>
	[Translate("{0} at ({1}, {2}) was demolished.")]
	public const string info = "notification_city_demolished_misc_info";

	public override GameObject GetNotificationUI(CityDemolishedMiscNotification notificationData, Transform transform)
	{
		// Only an exact match with City.OutpostSubtype counts as an outpost; every other subtype,
		// including unknown ones, takes the city wording.
		bool isOutPost = notificationData.subtype.Equals(City.OutpostSubtype);
		string informationType = isOutPost ? LanguageContext.GetScriptLanguageEntry("outpost_text") : LanguageContext.GetScriptLanguageEntry("city_text");
		// For an outpost the body uses the molded structure's name instead of the generic outpost
		// word, while the title keeps the generic word; a city uses "city_text" in both places.
		string otherInformationType = isOutPost ? LanguageContextHelper.GetStructureNameFromMold(notificationData.coreStructureSubtype) : LanguageContext.GetScriptLanguageEntry("city_text");

		GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotification = notificationObject.GetComponent<ComponentPanelBasicNotification>();
		string statusInfo = string.Format(LanguageContext.GetScriptLanguageEntry(info), otherInformationType, notificationData.x, notificationData.y);
		// The same destroy-attack intent icon is used for both cities and outposts.
		Sprite icon = ResourceManager.GetMarchIntentSpriteResource(MarchIntent.AttackPlayerDestroy);
		SetBasicNotificationData(notificationData, basicNotification, string.Format(LanguageContext.GetScriptLanguageEntry(title), informationType), statusInfo, icon);
		return notificationObject;
	}
}
