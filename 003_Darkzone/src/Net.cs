/*
 * Builds notification rows for three alliance events: being kicked, being made leader, and being
 * promoted to a rank. Each component instantiates the shared basic notification prefab under the
 * given transform and formats a localized body from its info key. It then passes the title, the
 * body and the alliance icon to SetBasicNotificationData. The constants are localization keys, and
 * each Translate attribute holds default English text whose placeholders follow the string.Format
 * argument order.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Localization;

public class KickSocialNotificationComponent : NotificationComponent<SocialNotification>
{
	[Translate("Alliance Kick")]
	public const string title = "notification_social_kick_title";
	[Translate("You have been kicked from <color=white>{0}</color> by <color=white>{1}</color>.")]
	public const string info = "notification_social_kick_info";

	public override GameObject GetNotificationUI(SocialNotification notificationData, Transform transform)
	{
		GameObject newObj = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification notification = newObj.GetComponent<ComponentPanelBasicNotification>();
		// With the default text, alliance "Wolves" and player "Kai" give "You have been kicked
		// from <color=white>Wolves</color> by <color=white>Kai</color>."
		string body = string.Format(LanguageContext.GetScriptLanguageEntry(KickSocialNotificationComponent.info), notificationData.allianceName, notificationData.playerName);
		Sprite icon = ResourceManager.GetActionSpriteResource("icon_alliance");
		this.SetBasicNotificationData(notificationData, notification, LanguageContext.GetScriptLanguageEntry(KickSocialNotificationComponent.title), body, icon);
		return newObj;
	}
}

public class LeaderSocialNotificationComponent : NotificationComponent<SocialNotification>
{
	[Translate("Alliance Leader Promotion")]
	public const string title = "notification_social_leader_title";
	[Translate("You have been promoted to <color=white>Leader</color> of <color=white>{0}</color> by <color=white>{1}</color>.")]
	public const string info = "notification_social_leader_info";

	public override GameObject GetNotificationUI(SocialNotification notificationData, Transform transform)
	{
		GameObject newObj = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification notification = newObj.GetComponent<ComponentPanelBasicNotification>();
		// A null or empty player name is replaced by the localized "support_text" entry before
		// formatting.
		string player = (!string.IsNullOrEmpty(notificationData.playerName)) ? notificationData.playerName : LanguageContext.GetScriptLanguageEntry("support_text");
		string body = string.Format(LanguageContext.GetScriptLanguageEntry(LeaderSocialNotificationComponent.info), notificationData.allianceName, player);
		Sprite icon = ResourceManager.GetActionSpriteResource("icon_alliance");
		this.SetBasicNotificationData(notificationData, notification, LanguageContext.GetScriptLanguageEntry(LeaderSocialNotificationComponent.title), body, icon);
		return newObj;
	}
}

public class PromoteSocialNotificationComponent : NotificationComponent<PromoteSocialNotification>
{
	[Translate("Alliance Promotion")]
	public const string title = "notification_social_promote_title";
	[Translate("You have been promoted to <color=white>{0}</color> in <color=white>{1}</color> by <color=white>{2}</color>.")]
	public const string info = "notification_social_promote_info";

	public override GameObject GetNotificationUI(PromoteSocialNotification notificationData, Transform transform)
	{
		// A null or empty player name falls back to the literal "Support" here, not to a localized
		// entry.
		string player = (!string.IsNullOrEmpty(notificationData.playerName)) ? notificationData.playerName : "Support";
		GameObject newObj = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		// The rank name is resolved from newRank.Subtype, and the arguments rank, alliance and
		// player fill {0}, {1} and {2} in that order.
		string body = string.Format(LanguageContext.GetScriptLanguageEntry(PromoteSocialNotificationComponent.info), LanguageContextHelper.GetAllianceRankNameFromMold(notificationData.newRank.Subtype), notificationData.allianceName, player);
		Sprite icon = ResourceManager.GetActionSpriteResource("icon_alliance");
		this.SetBasicNotificationData(notificationData, newObj.GetComponent<ComponentPanelBasicNotification>(), LanguageContext.GetScriptLanguageEntry(PromoteSocialNotificationComponent.title), body, icon);
		return newObj;
	}
}
