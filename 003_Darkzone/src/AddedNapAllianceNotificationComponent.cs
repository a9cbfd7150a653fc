/*
 * Turns a non-aggression-pact alliance notification into a basic HUD card with the NAP icon. It
 * creates the shared basic notification prefab under the given transform, formats the localized
 * body from the notification's fields, and hands the title, body and icon to
 * SetBasicNotificationData.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using static MeltaTro.Utils.StringUtils;

public class AddedNapAllianceNotificationComponent : NotificationComponent<AddedNapAllianceNotification>
{
	[Translate("Initiated Non-aggression Pact", false)]
	public const string title = "notification_alliance_add_nap_title";

	/// <summary>
	/// The color tags are rich-text markup that Unity Text renders. They highlight the initiating
	/// player and the partner alliance's name and tag.
	/// </summary>
	[Translate("<color=white>{0}</color> has initiated a non-aggression pact with <color=white>{1} [{2}]</color>.", false)]
	public const string message = "notification_alliance_add_nap_body";

	public override GameObject GetNotificationUI(AddedNapAllianceNotification notificationData, Transform transform)
	{
		GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotification = notificationObject.GetComponent<ComponentPanelBasicNotification>();
		// The arguments fill the placeholders in order: {0} is the initiating player, {1} is the
		// partner alliance name, and {2} is its tag, shown in square brackets.
		string bodyText = SafeFormat(LanguageContext.GetScriptLanguageEntry(message, null), notificationData.playerName, notificationData.napAllianceName, notificationData.napAllianceTag);
		Sprite icon = ResourceManager.GetMarchResources().iconNap;
		SetBasicNotificationData(notificationData, basicNotification, LanguageContext.GetScriptLanguageEntry(title, null), bodyText, icon);
		return notificationObject;
	}
}
