/*
 * Builds the HUD notification card for an activity-location alliance event, and chooses between
 * two layouts by whether the notification carries a title subtype. Without a subtype it shows a
 * nuke launch with the player name and target coordinates. With a subtype it shows a title grant
 * or revoke. In that case the title's display name comes from the TitleMold looked up by subtype,
 * passed through the server language table. Both paths create the same basic notification prefab
 * under the given transform and fill it through SetBasicNotificationData.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;

public class ActivateLocationAllianceNotificationComponent : NotificationComponent<ActivateLocationNotification>
{
	/// <summary>
	/// The Translate text is the default wording for the key, and its placeholders match the
	/// arguments passed to string.Format further down.
	/// </summary>
	[Translate("Nuclear Launch Detected", false)]
	public const string nuke_title = "notification_nuked_alliance_title";

	/// <summary>
	/// The placeholders take the player name, then target X and target Y, in the order they are
	/// passed below.
	/// </summary>
	[Translate("{0} launched a nuke at ({1}, {2})", false)]
	public const string nuke_info = "notification_nuked_alliance_info";

	[Translate("{0} granted the title {1} to {2}", false)]
	public const string title_granted_info = "alliance_notification_title_granted_info";

	[Translate("{0} revoked the title {1} from {2}", false)]
	public const string title_revoked_info = "alliance_notification_title_revoked_info";

	/// <summary>
	/// The caller owns the returned GameObject, which is already parented under the given
	/// transform.
	/// </summary>
	public override GameObject GetNotificationUI(ActivateLocationNotification notificationData, Transform transform)
	{
		if (notificationData.titleSubtype == null)
		{
			GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
			ComponentPanelBasicNotification basicNotification = notificationObject.GetComponent<ComponentPanelBasicNotification>();
			string bodyText = string.Format(LanguageContext.GetScriptLanguageEntry(nuke_info, nuke_info), notificationData.playerName, notificationData.targetX, notificationData.targetY);
			Sprite icon = ResourceManager.GetMarchResources().iconNuke;
			SetBasicNotificationData(notificationData, basicNotification, LanguageContext.GetScriptLanguageEntry(nuke_title, nuke_title), bodyText, icon);
			return notificationObject;
		}
		if (notificationData.titleSubtype != null)
		{
			// Only the exact string "grant" counts as a grant, so a null action or any other value
			// shows the revoke wording.
			bool isGranted = notificationData.action != null && notificationData.action.Equals("grant");
			// The heading keys belong to the misc title notification components, so alliance and
			// misc title cards share one heading.
			string entry = isGranted ? TitleGrantedMiscNotificationComponent.titleGrantedTitle : TitleRevokedMiscNotificationComponent.titleRevokedTitle;
			string key = isGranted ? title_granted_info : title_revoked_info;
			GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
			ComponentPanelBasicNotification basicNotification = notificationObject.GetComponent<ComponentPanelBasicNotification>();
			TitleMold mold = MoldManager.Get().GetMold<TitleMold>(notificationData.titleSubtype);
			// The mold's name is looked up in the server language table, not the script table, so
			// the title appears in the player's language.
			string serverLanguageEntry = LanguageContext.GetServerLanguageEntry(mold.name);
			if (notificationData.targetName == null)
			{
				// The placeholder is written back into the notification object, so any later read
				// of targetName on this object also sees it.
				notificationData.targetName = "Old Notification";
			}
			string bodyText = string.Format(LanguageContext.GetScriptLanguageEntry(key, null), notificationData.playerName, serverLanguageEntry, notificationData.targetName);
			Sprite icon = ResourceManager.GetMarchResources().iconMothership;
			SetBasicNotificationData(notificationData, basicNotification, LanguageContext.GetScriptLanguageEntry(entry, null), bodyText, icon);
			return notificationObject;
		}
		LogUtils.LogError("Missing notification UI for activate location: " + notificationData.locationSubtype);
		return base.GetNotificationUI(notificationData, transform);
	}
}
