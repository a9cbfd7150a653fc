/*
 * Builds the basic card telling the player that an alliance granted them a title, naming both the
 * alliance and the title and using the alliance promote icon.
 */
using UnityEngine;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Utils;

public class TitleGrantedMiscNotificationComponent : NotificationComponent<TitleGrantedMiscNotification>
{
	[Translate("Title Granted", false)]
	public static readonly string titleGrantedTitle = "title_granted_notification_title";
	[Translate("The alliance <color=white>{0}</color> has granted you the title: <color=white>{1}</color>.", false)]
	public static readonly string titleGrantedContent = "title_granted_notification_content";

	public override GameObject GetNotificationUI(TitleGrantedMiscNotification notificationData, Transform transform)
	{
        string title = LanguageContext.GetScriptLanguageEntry(titleGrantedTitle);
        TitleMold titleMold = MoldManager.Get().GetMold<TitleMold>(notificationData.titleSubtype);
        // A subtype with no TitleMold shows the "unknown_text" entry instead of a name; otherwise
        // the mold's name is translated as a server entry.
        string titleName = titleMold != null ? LanguageContext.GetServerLanguageEntry(titleMold.name) : LanguageContext.GetScriptLanguageEntry("unknown_text");
        // {0} takes the alliance name and {1} the title name, and the template shows both in
        // white; SafeFormat fills the slots here in place of string.Format.
        string content = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(titleGrantedContent), notificationData.allianceName, titleName);
		Sprite sourceIcon = ResourceManager.GetAllianceIconSpriteResource("icon_alliance_promote");

		GameObject notificationInstance = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification notification = notificationInstance.GetComponent<ComponentPanelBasicNotification>();

		SetBasicNotificationData(notificationData, notification, title, content, sourceIcon);

		return notificationInstance;
	}
}
