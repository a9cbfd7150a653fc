/*
 * Builds the on-screen notice for being promoted to alliance leader. It clones the basic
 * notification prefab under the given parent and fills it with a localized title, the alliance
 * icon and a message naming the alliance and the promoter.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;

public class LeaderSocialNotification : SocialNotification
{
	[Translate("Alliance Leader Promotion")]
	public const string title = "notification_social_leader_title";

	[Translate("You have been promoted to <color=white>Leader</color> of <color=white>{0}</color> by <color=white>{1}</color>.")]
	public const string info = "notification_social_leader_info";

	public LeaderSocialNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotification = notificationObject.GetComponent<ComponentPanelBasicNotification>();
		// An empty or null player name is replaced by the localized "support_text" entry, so {1}
		// in the message is never left blank.
		string promoterName = string.IsNullOrEmpty(this.playerName) ? LanguageContext.GetScriptLanguageEntry("support_text", null) : this.playerName;
		// {0} receives the alliance name and {1} the promoter.
		string infoText = string.Format(LanguageContext.GetScriptLanguageEntry(info, null), this.allianceName, promoterName);
		Sprite actionSpriteResource = ResourceManager.GetActionSpriteResource("icon_alliance");
		this.SetBasicNotificationData(basicNotification, LanguageContext.GetScriptLanguageEntry(title, null), infoText, actionSpriteResource);
		return notificationObject;
	}
}
