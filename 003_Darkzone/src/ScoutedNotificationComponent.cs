/*
 * Builds the basic notification warning the player that someone scouted them. The destination
 * coordinates are matched against the player's own cities to name the target, and outposts are
 * prefixed with the outpost word. The scouter's alliance tag is colored by whether it matches the
 * player's alliance. The info text names the target when one was found and falls back to bare
 * coordinates otherwise. It is shown with the intent's icon and an enemy-colored title.
 */
using MeltaTro.Data;
using MeltaTro.Localization;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Utils;
using UnityEngine;

/// <summary>
/// Notification component for alert to player that an enemy has scouted them
/// </summary>
public class ScoutedNotificationComponent : MarchNotificationComponent<ScoutedNotification>
{
	[Translate("Enemy Scout Detected")]
	public const string scoutedTitle = "notification_scouted_title";
	/// <summary>
	/// {0} owner name, {1} colored alliance tag, {2} target name.
	/// </summary>
	[Translate("<color=white>{0} {1}</color> has just scouted your <color=white>{2}</color>!")]
	public const string scoutedInfo = "notification_scouted_info";
	/// <summary>
	/// Coordinate fallback: {2} and {3} are the destination x and y.
	/// </summary>
	[Translate("<color=white>{0} {1}</color> has just scouted you at <color=white>({2}, {3})</color>!")]
	public const string scoutedInfoNoLocation = "notification_scouted_info_no_location";

	/// <summary>
	/// Create notification UI from component and given data
	/// </summary>
	public override GameObject GetNotificationUI(ScoutedNotification notificationData, Transform transform)
	{
		var mainHudPanel = UIController.GetUIController().mainHudPanel;
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotification = notificationUI.GetComponent<ComponentPanelBasicNotification>();

		// Find name of entity being scouted
		string targetName = string.Empty;
		Player player = Player.GetCurrentPlayer();
		// Only cities owned by the current player at exactly these coordinates are found; anything
		// else leaves targetName empty.
		City city = player.GetCity(notificationData.destinationX, notificationData.destinationY);
		if (city != null)
        {
			if (city.IsOutpost())
			{
				// An outpost reads as the outpost word, a space and the outpost's display name.
				targetName = LanguageContext.GetScriptLanguageEntry("outpost_text") + " " + city.GetDisplayName();
			}
			else
			{
				targetName = city.GetDisplayName();
			}
		}

		string allyColor = IsAllyMarch(notificationData.allianceTag) ? TextUtils.friendlyHex : TextUtils.enemyHex;
		// Unlike the delivery notification, no leading space is added; the template supplies the
		// space between name and tag.
		string allianceTagText = string.IsNullOrEmpty(notificationData.allianceTag) ? string.Empty : TextUtils.AddColorTags("[" + notificationData.allianceTag + "]", allyColor);

		string scoutInfo = string.Empty;
		// An empty target name, whether no city was found or its display name was empty, selects
		// the coordinate template.
		if (string.IsNullOrEmpty(targetName)) 
		{
			scoutInfo = string.Format(LanguageContext.GetScriptLanguageEntry(scoutedInfoNoLocation), notificationData.ownerName, allianceTagText, notificationData.destinationX, notificationData.destinationY);
		}
		else
		{
			scoutInfo = string.Format(LanguageContext.GetScriptLanguageEntry(scoutedInfo), notificationData.ownerName, allianceTagText, targetName);
		}
		Sprite sprite = ResourceManager.GetMarchIntentSpriteResource(notificationData.intent);
		SetBasicNotificationData(notificationData, basicNotification, LanguageContext.GetScriptLanguageEntry(scoutedTitle), scoutInfo, sprite);
		// Set after SetBasicNotificationData, so this is the last title color applied here.
		basicNotification.title.color = TextUtils.enemyColor;
        
		return notificationUI;
	}
}
