/*
 * Builds the basic card telling the player that a title was revoked, using the alliance demote
 * icon. Whether the notification carries an alliance name decides which content template is
 * filled.
 */
using UnityEngine;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Utils;

public class TitleRevokedMiscNotificationComponent : NotificationComponent<TitleRevokedMiscNotification>
{
	[Translate("Title Revoked", false)]
	public static readonly string titleRevokedTitle = "title_revoked_notification_title";
	[Translate("The alliance <color=white>{0}</color> has revoked the title: <color=white>{1}</color>.", false)]
	public static readonly string titleRevokedContent = "title_revoked_notification_content";
	[Translate("Your title <color=white>{0}</color> has been revoked.", false)]
	public static readonly string titleRevokedContentNoAlliance = "title_revoked_notification_content_no_alliance";

	public override GameObject GetNotificationUI(TitleRevokedMiscNotification notificationData, Transform transform)
	{
		string title = LanguageContext.GetScriptLanguageEntry(titleRevokedTitle);
		TitleMold titleMold = MoldManager.Get().GetMold<TitleMold>(notificationData.titleSubtype);
		// Title names resolve as on the granted card: a subtype with no mold shows "unknown_text".
		string titleName = titleMold != null ? LanguageContext.GetServerLanguageEntry(titleMold.name) : LanguageContext.GetScriptLanguageEntry("unknown_text");
		string content;
		// Only null selects the no-alliance template; an empty alliance name still uses the
		// alliance template and leaves an empty white span.
		if (notificationData.allianceName != null)
		{
			content = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(titleRevokedContent), notificationData.allianceName, titleName);
		}
		else
		{
			// The no-alliance template has one slot, so only the title name is passed; with the
			// default text and a title named Envoy this gives "Your title
			// <color=white>Envoy</color> has been revoked."
			content = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(titleRevokedContentNoAlliance), titleName);
		}
		Sprite sourceIcon = ResourceManager.GetAllianceIconSpriteResource("icon_alliance_demote");

		GameObject notificationInstance = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification notification = notificationInstance.GetComponent<ComponentPanelBasicNotification>();

		SetBasicNotificationData(notificationData, notification, title, content, sourceIcon);

		return notificationInstance;
	}
}
