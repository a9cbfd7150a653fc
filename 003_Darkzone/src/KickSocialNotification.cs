/*
 * Builds the on-screen notice for being kicked from an alliance. It clones the notifications
 * panel's basic prefab under the given parent, then fills it with a localized title, a message
 * formatted from the inherited alliance and player names, and the alliance icon.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;

public class KickSocialNotification : SocialNotification
{
	[Translate("Alliance Kick")]
	public const string title = "notification_social_kick_title";

	[Translate("You have been kicked from <color=white>{0}</color> by <color=white>{1}</color>.")]
	public const string info = "notification_social_kick_info";

	public KickSocialNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotification = notificationObject.GetComponent<ComponentPanelBasicNotification>();
		// Argument order must match the placeholders: {0} takes the alliance name and {1} the
		// kicking player's name.
		string infoText = string.Format(LanguageContext.GetScriptLanguageEntry(info, null), this.allianceName, this.playerName);
		Sprite actionSpriteResource = ResourceManager.GetActionSpriteResource("icon_alliance");
		this.SetBasicNotificationData(basicNotification, LanguageContext.GetScriptLanguageEntry(title, null), infoText, actionSpriteResource);
		return notificationObject;
	}
}
