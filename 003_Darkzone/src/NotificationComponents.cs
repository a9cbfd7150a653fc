/*
 * Builds the on-screen rows for alliance, rally, pact, item, march, battle and hero notifications
 * in the HUD notifications panel. Each class subclasses NotificationComponent or
 * MarchNotificationComponent for one notification data type and overrides GetNotificationUI. That
 * override instantiates a prefab under the given parent transform, gets its panel component, and
 * builds a localized title and message from the key constants and the notification fields. It then
 * picks an icon, hands everything to an inherited setter, and returns the new object. The combat
 * class adds static helpers that rewrite names, tags, positions, troop counts and outcomes from
 * the viewer's side, swapping roles whenever the source is Attacked.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Utils;
using MeltaTro;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

// Rally
public class RallyAllianceNotificationComponent : NotificationComponent<RallyAllianceNotification>
{
	/// <summary>
	/// The attribute pairs the key constant below with its English template. Here {0} is filled by
	/// playerName, and {1} and {2} by targetX and targetY, in argument order.
	/// </summary>
	[Translate("<color=white>{0}</color> has created a Rally to <color=white>({1}, {2})</color>.")]
	public const string RallyCreatedMessage = "notification_rally_created";

	/// <summary>
	/// Returns the newly instantiated notification row, already parented under transform and filled
	/// in. Nothing is kept on the component between calls.
	/// </summary>
	public override GameObject GetNotificationUI(RallyAllianceNotification notificationData, Transform transform)
	{
		// The prefab is reached through the UIController singleton chain, so the main HUD panel
		// and its notifications panel must already exist when this runs.
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotificationComponent = notificationUI.GetComponent<ComponentPanelBasicNotification>();

		// The arguments are passed in the same order as the template placeholders, so reordering
		// them changes which value lands in which slot.
		string message = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(RallyCreatedMessage), notificationData.playerName, notificationData.targetX, notificationData.targetY);

		Sprite notificationIcon = ResourceManager.GetMarchResources().iconRally;
		// Each of the five rally components pairs iconRally with this call on the panel.
		basicNotificationComponent.OffsetRallyIcon();

		// The title key here is a literal string rather than a Translate-tagged constant like the
		// message key above.
		SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry("chat_rally_created_title"), message, notificationIcon);

		return notificationUI;
	}
}

public class RallyCancelAllianceNotificationComponent: NotificationComponent<RallyCancelAllianceNotification>
{
	[Translate("Rally Cancelled")]
	public const string RallyCancelledTitle = "notification_rally_cancelled_title";
	[Translate("Rally from <color=white>{0}</color> has been cancelled.")]
	public const string RallyCancelledMessage = "notification_rally_cancelled";

	/// <summary>
	/// Follows the same flow as the rally-created component but uses its own title and message
	/// keys.
	/// </summary>
	public override GameObject GetNotificationUI(RallyCancelAllianceNotification notificationData, Transform transform)
	{
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotificationComponent = notificationUI.GetComponent<ComponentPanelBasicNotification>();

		string message = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(RallyCancelledMessage), notificationData.playerName, notificationData.targetX, notificationData.targetY);
		Sprite notificationIcon = ResourceManager.GetMarchResources().iconRally;
		basicNotificationComponent.OffsetRallyIcon();

		// The translated title key comes from the constant declared on this class, so it sits in
		// the same place as its English template.
		SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(RallyCancelledTitle), message, notificationIcon);

		return notificationUI;
	}
}

public class RallyCompleteAllianceNotificationComponent: NotificationComponent<RallyCompleteAllianceNotification>
{
	[Translate("Rally Completed")]
	public const string RallyCompletedTitle = "notification_rally_completed_title";
	[Translate("Rally from <color=white>{0}</color> has completed.")]
	public const string RallyCompletedMessage = "notification_rally_completed";

	/// <summary>
	/// Same flow as the other rally components, with the completed title and message keys.
	/// </summary>
	public override GameObject GetNotificationUI(RallyCompleteAllianceNotification notificationData, Transform transform)
	{
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotificationComponent = notificationUI.GetComponent<ComponentPanelBasicNotification>();

		string message = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(RallyCompletedMessage), notificationData.playerName, notificationData.targetX, notificationData.targetY);

		Sprite notificationIcon = ResourceManager.GetMarchResources().iconRally;
		basicNotificationComponent.OffsetRallyIcon();

		SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(RallyCompletedTitle), message, notificationIcon);

		return notificationUI;
	}
}

public class RallyFailedAllianceNotificationComponent: NotificationComponent<RallyFailedAllianceNotification>
{
	[Translate("Rally Failed")]
	public const string RallyFailedTitle = "notification_rally_failed_title";
	[Translate("Rally from <color=white>{0}</color> failed: <color=white>{1}</color>")]
	public const string RallyFailedMessage = "notification_rally_failed";

	/// <summary>
	/// Differs from the other rally components in that the second message argument is an error
	/// description, not coordinates.
	/// </summary>
	public override GameObject GetNotificationUI(RallyFailedAllianceNotification notificationData, Transform transform)
	{
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotificationComponent = notificationUI.GetComponent<ComponentPanelBasicNotification>();

		// The numeric error from the notification is first turned into display text through the
		// ErrorDescriptions singleton. That text then fills {1} of the failed template.
		string error = ErrorDescriptions.Instance.Get(notificationData.error);
		string message = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(RallyFailedMessage), notificationData.playerName, error);

		Sprite notificationIcon = ResourceManager.GetMarchResources().iconRally;
		basicNotificationComponent.OffsetRallyIcon();

		SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(RallyFailedTitle), message, notificationIcon);

		return notificationUI;
	}
}

public class RallyStartAllianceNotificationComponent: NotificationComponent<RallyStartAllianceNotification>
{
	[Translate("Rally Deployed")]
	public const string RallyStartedTitle = "notification_rally_started_title";
	[Translate("Rally from <color=white>{0}</color> has been deployed to <color=white>({1}, {2})</color>.")]
	public const string RallyStartedMessage = "notification_rally_started";

	/// <summary>
	/// Same flow as the rally-created component, with the deployed title and message keys filled
	/// with the player name and target coordinates.
	/// </summary>
	public override GameObject GetNotificationUI(RallyStartAllianceNotification notificationData, Transform transform)
	{
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotificationComponent = notificationUI.GetComponent<ComponentPanelBasicNotification>();

		string message = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(RallyStartedMessage), notificationData.playerName, notificationData.targetX, notificationData.targetY);

		Sprite notificationIcon = ResourceManager.GetMarchResources().iconRally;
		basicNotificationComponent.OffsetRallyIcon();

		SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(RallyStartedTitle), message, notificationIcon);

		return notificationUI;
	}
}

// Alliance Teleport
public class TeleportAllianceNotificationComponent: NotificationComponent<TeleportAllianceNotification>
{
	[Translate("Member Teleported")]
	public const string title = "notification_member_teleported_alliance_title";
	[Translate("<color=white>{0}</color> has teleported their Main Facility to <color=white>({1}, {2})</color>.")]
	public const string info = "notification_member_teleported_alliance_info";

	/// <summary>
	/// Uses the destination coordinates rather than a target, and an action sprite instead of a
	/// march resource icon.
	/// </summary>
	public override GameObject GetNotificationUI(TeleportAllianceNotification notificationData, Transform transform)
	{
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotificationComponent = notificationUI.GetComponent<ComponentPanelBasicNotification>();

		// With .NET string.Format, a translated template that references an index above {2} throws
		// FormatException. Translations of this key must therefore stay within three placeholders.
		string message = string.Format(LanguageContext.GetScriptLanguageEntry(info),
			notificationData.playerName,
			notificationData.destinationX,
			notificationData.destinationY);

		// The icon is looked up by sprite name among the action sprites.
		Sprite icon =  ResourceManager.GetActionSpriteResource("icon_teleport");

		SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), message, icon);
		return notificationUI;
	}
}

// Nap
public class RemovedNapAllianceNotificationComponent: NotificationComponent<RemovedNapAllianceNotification>
{
	[Translate("Ended Non-aggression Pact")]
	public const string title = "notification_alliance_remove_nap_title";
	[Translate("<color=white>{0}</color> has ended a non-aggression pact with <color=white>{1} [{2}]</color>.")]
	public const string message = "notification_alliance_remove_nap_body";
	[Translate("The non-aggression pact with a disbanded alliance has ended.")]
	public const string invalidMessage = "notification_alliance_remove_nap_invalid";

	/// <summary>
	/// Picks between two message templates depending on whether the other alliance still has a
	/// name.
	/// </summary>
	public override GameObject GetNotificationUI(RemovedNapAllianceNotification notificationData, Transform transform)
	{
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotificationComponent = notificationUI.GetComponent<ComponentPanelBasicNotification>();

		// Despite its name, this variable holds the whole message body that is passed as the
		// notification text below.
		string allianceName = string.Empty;
		// A null or empty napAllianceName selects the disbanded-alliance text, which has no
		// placeholders. For example, name "Wolves" with tag "WLF" gives "... with Wolves [WLF]",
		// while "" gives the fixed invalid message.
		if (notificationData.napAllianceName != null && notificationData.napAllianceName.Length > 0)
		{
			allianceName = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(message), notificationData.playerName, notificationData.napAllianceName, notificationData.napAllianceTag);
		}
		else
		{
			allianceName = LanguageContext.GetScriptLanguageEntry(invalidMessage);
		}

		Sprite icon = ResourceManager.GetMarchResources().iconNap;

		SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), allianceName, icon);

		return notificationUI;
	}
}

public class ViolatedNapAllianceNotificationComponent: NotificationComponent<ViolatedNapAllianceNotification>
{
	[Translate("Violated Non-aggression Pact")]
	public const string title = "notification_alliance_violate_nap_title";
	[Translate("<color=white>{0}</color> has violated the non-aggression pact with <color=white>{1} [{2}]</color> by attacking <color=white>{3}</color>!")]
	public const string message = "notification_alliance_violate_nap_body";

	public override GameObject GetNotificationUI(ViolatedNapAllianceNotification notificationData, Transform transform)
	{
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotificationComponent = notificationUI.GetComponent<ComponentPanelBasicNotification>();

		// The local variable named message hides the constant of the same name, so the key is
		// reached through the class name.
		string message = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(ViolatedNapAllianceNotificationComponent.message),
			notificationData.playerName,
			notificationData.napAllianceName,
			notificationData.napAllianceTag,
			Player.GetDisplayName(notificationData.targetName));

		Sprite icon = ResourceManager.GetMarchResources().iconNap;
		SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), message, icon);

		return notificationUI;
	}
}

// Item Used
public class UseItemAllianceNotificationComponent: NotificationComponent<UseItemAllianceNotification>
{
	[Translate("Item Used")]
	public const string title = "notification_use_item_alliance_title";
	[Translate("<color=white>{0}</color> used <color=white>{1}</color>.")]
	public const string info = "notification_use_item_alliance_info";
	[Translate("<color=white>{0}</color> used <color=white>{1}</color> to rename the alliance from <color=white>{2}</color> to <color=white>{3}</color>.")]
	public const string infoRename = "notification_use_item_alliance_info_rename";

	public override GameObject GetNotificationUI(UseItemAllianceNotification notificationData, Transform transform)
	{
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotificationComponent = notificationUI.GetComponent<ComponentPanelBasicNotification>();

		string message;
		// Only the item subtype "alliance_rename" selects the four-slot template with the old and
		// new alliance names. Every other item uses the two-slot template.
		if (notificationData.item.Subtype == "alliance_rename")
		{
			message = string.Format(LanguageContext.GetScriptLanguageEntry(infoRename),
				notificationData.playerName,
				LanguageContext.GetServerLanguageEntry(notificationData.item.GetName()),
				notificationData.oldName,
				notificationData.newName);
		}
		else
		{
			message = string.Format(LanguageContext.GetScriptLanguageEntry(info),
				notificationData.playerName,
				LanguageContext.GetServerLanguageEntry(notificationData.item.GetName()));
		}

		Sprite icon =  ResourceManager.GetActionSpriteResource("icon_alliance");

		SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), message, icon);
		return notificationUI;
	}
}

// Assist Departed
public class AssistDepartedMarchNotificationComponent : MarchNotificationComponent<MarchNotification> {
	/// <summary>
	/// Here {0} is filled with the march owner's name, so the title itself is formatted before it
	/// reaches the setter.
	/// </summary>
	[Translate("{0}'s Stationed Units Departed")]
	public const string title = "notification_assist_departed_march_title";

	public override GameObject GetNotificationUI(MarchNotification notificationData, Transform transform) {
		// This value is passed as the useStartTime argument of SetMarchNotificationData. Its
		// effect is decided in that inherited method.
		const bool useStartTime = true;

		// Uses the march notification prefab and panel instead of the basic one, because this row
		// lists units.
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification marchNotificationComponent = notificationUI.GetComponent<ComponentPanelMarchNotification>();

		SetMarchNotificationData(notificationData, marchNotificationComponent, string.Format(LanguageContext.GetScriptLanguageEntry(title), notificationData.ownerName), notificationData.intent, useStartTime);

		// AddHero and AddUnitList each return a count. Their sum is the total shown in the header
		// and decides whether the unit section is visible.
		long unitCount = AddHero(marchNotificationComponent, notificationData.hero);
		unitCount += AddUnitList(marchNotificationComponent, notificationData.units);
		// The header is the inherited unitsListTitle text followed by the shortened total in bold
		// blue. For example, a hero counted as 1 plus 500 units shows the shortened form of 501.
		marchNotificationComponent.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + " <color=#9AD5FE><b>(" + TextUtils.DisplayShortenedValue(unitCount) + ")</b></color>";
		// When the hero and units add up to zero, the whole unit section is hidden instead of
		// showing an empty list with a zero count.
		marchNotificationComponent.marchUnitsSection.SetActive(unitCount > 0);

		// Departed stationed units carry no rewards, so the rewards section is switched off for
		// every notification of this kind.
		marchNotificationComponent.marchRewardsSection.SetActive(false);

		return notificationUI;
	}
}

// Combat March
public class CombatMarchNotificationComponent : MarchNotificationComponent<CombatMarchNotification> {

	public override GameObject GetNotificationUI(CombatMarchNotification notificationData, Transform transform)
	{
		// Battle reports use their own prefab and panel type, not the basic or march notification
		// ones.
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.battleNotificationPrefab, transform);
		ComponentPanelBattleNotification battleNotification = notificationUI.GetComponent<ComponentPanelBattleNotification>();

		// The "time_ago" template is filled with the time elapsed since the notification's
		// SentTime.
		battleNotification.timeLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notificationData.notification.SentTime));

		// The display data stored here is read back by HandleDisplayTroopCounts and
		// HandleDisplayAdditionalInfo through GetCombatDisplayData. This call must therefore come
		// before those two.
		battleNotification.SetCombatNotificationData(new CombatDisplayData(notificationData), notificationData);
		// Only unread notifications get bold text, the highlight colour and the new indicator.
		// Read ones keep whatever styles the prefab starts with, since there is no else branch.
		if(!notificationData.notification.Read)
		{
			battleNotification.headerText.fontStyle = FontStyle.Bold;
			battleNotification.troopsLost.fontStyle = FontStyle.Bold;
			battleNotification.enemyTroopsDestroyed.fontStyle = FontStyle.Bold;
			battleNotification.finalInfoString.fontStyle = FontStyle.Bold;
			battleNotification.timeLabel.fontStyle = FontStyle.Bold;
			battleNotification.timeLabel.color = TextUtils.highlightedColor;
			battleNotification.newIndicator.gameObject.SetActive(true);
		}

		// Sharing needs both a shareable notification and a current player who belongs to an
		// alliance.
		if(notificationData.notification.IsShareable() && Player.GetCurrentPlayer().HasAlliance()) {
			battleNotification.shareButton.gameObject.SetActive(true);
		} else {
			battleNotification.shareButton.gameObject.SetActive(false);
		}

		// Outcome, enemy name and enemy tag are all converted to the viewer's side here. A
		// defender therefore sees the attacker's victory as a defeat and the attacker as the
		// enemy.
		CombatOutcome displayOutcome = GetMarchOutcomeForDisplay(notificationData.source, notificationData.outcome);
		string enemyName = GetEnemyName(notificationData.source, notificationData.ownerName, notificationData.targetOwnerName);
		string enemyTag = GetEnemyTag(notificationData.source, notificationData.allianceTag, notificationData.targetAllianceTag);
		// The intent decides the rally variant of the subheader key. The source decides whether
		// the viewer attacked or was attacked.
		string subHeaderMessage = ReturnDisplayString(notificationData.source, notificationData.intent == MarchIntent.Rally);

		// Each pair of outcome kinds shares one header. Error, which GetMarchOutcomeForDisplay
		// returns for unlisted sources, matches no case, so the header fields keep their prefab
		// values.
		switch (displayOutcome)
		{
			case CombatOutcome.DefeatAnnihilation:
			case CombatOutcome.DefeatPower:
				HandleSettingHeaderData(battleNotification, CombatResultSprites.DefeatIcon, CombatResultSprites.SmallBannerDefeat, "defeat_text", subHeaderMessage, enemyName, enemyTag);
				break;
			case CombatOutcome.DrawAnnihilation:
			case CombatOutcome.DrawPower:
				HandleSettingHeaderData(battleNotification, CombatResultSprites.DrawIcon, CombatResultSprites.SmallBannerDraw, "draw_text", subHeaderMessage, enemyName, enemyTag);
				break;
			case CombatOutcome.VictoryAnnihilation:
			case CombatOutcome.VictoryPower:
				HandleSettingHeaderData(battleNotification, CombatResultSprites.VictoryIcon, CombatResultSprites.SmallBannerVictory, "victory_text", subHeaderMessage, enemyName, enemyTag);
				break;
		}

		// Deaths are read per combat side (attacker, defender) and only later mapped to "lost" and
		// "destroyed" from the viewer's side.
		long attackerTotalUnitDeaths = notificationData.combatResult.attacker.GetTotalDeaths();
		long defenderTotalUnitDeaths = notificationData.combatResult.defender.GetTotalDeaths();
		HandleDisplayTroopCounts(battleNotification, attackerTotalUnitDeaths, defenderTotalUnitDeaths);
		HandleDisplayAdditionalInfo(battleNotification);
		return notificationUI;
	}

	// Helper Methods
	public static void HandleSettingHeaderData(ComponentPanelBattleNotification battleNotification, CombatResultSprites theCombatIcon, CombatResultSprites headerBanner, string headerString, string subheaderString, string playerName, string allianceTag)
	{
		battleNotification.resultIcon.sprite = ResourceManager.GetBattleNotificationSpriteResource(theCombatIcon);
		battleNotification.resultsBanner.sprite = ResourceManager.GetBattleReportSpriteResource(headerBanner);
		battleNotification.headerText.text = LanguageContext.GetScriptLanguageEntry(headerString);
		// The tag from GetEnemyTag already starts with a space and brackets, so "Raider" with tag
		// "ABC" reads "...Raider [ABC]!". An empty tag leaves "...Raider!".
		battleNotification.battleSubHeader.text = LanguageContext.GetScriptLanguageEntry(subheaderString) + playerName + allianceTag + "!";
	}

	/// <summary>
	/// Example: attacked, with 1200 attacker deaths and 300 defender deaths, this shows 300 lost
	/// and 1200 destroyed (both shortened). The same numbers seen by the attacker show them the
	/// other way round.
	/// </summary>
	public static void HandleDisplayTroopCounts(ComponentPanelBattleNotification battleNotification,long attackerTotalUnitDeaths, long defenderTotalUnitDeaths)
	{
		// divide the troops destroyed based on if you are the one receiving the attack
		if (battleNotification.GetCombatDisplayData().source == NotificationSource.Attacked)
		{
			battleNotification.troopsLost.text = LanguageContext.GetScriptLanguageEntry("troops_lost_text") + "<color=white>" + TextUtils.DisplayShortenedValue(defenderTotalUnitDeaths) + "</color>";
			battleNotification.enemyTroopsDestroyed.text = LanguageContext.GetScriptLanguageEntry("enemy_troops_destroyed_text") + "<color=white>" + TextUtils.DisplayShortenedValue(attackerTotalUnitDeaths) + "</color>";
		}
		else
		{
			battleNotification.troopsLost.text = LanguageContext.GetScriptLanguageEntry("troops_lost_text") + "<color=white>" + TextUtils.DisplayShortenedValue(attackerTotalUnitDeaths) + "</color>";
			battleNotification.enemyTroopsDestroyed.text = LanguageContext.GetScriptLanguageEntry("enemy_troops_destroyed_text") + "<color=white>" + TextUtils.DisplayShortenedValue(defenderTotalUnitDeaths) + "</color>";
		}
	}

	/// <summary>
	/// The intent stored in the display data is turned into operation text by MarchResources and
	/// shown after the localized "intent_text" label.
	/// </summary>
	public static void HandleDisplayAdditionalInfo(ComponentPanelBattleNotification battleNotification)
	{
		string intent = MarchResources.GetOperationText(battleNotification.GetCombatDisplayData().intent);
		battleNotification.finalInfoString.text = LanguageContext.GetScriptLanguageEntry("intent_text") + "<color=white>" + intent + "</color>";
	}

	/// <summary>
	/// Uses the target's tag unless the viewer was attacked, in which case the attacking owner's
	/// tag is used.
	/// </summary>
	public static string GetEnemyTag(NotificationSource source, string allianceTag, string targetAllianceTag)
	{
		string theEnemyTag = targetAllianceTag;

		if(source == NotificationSource.Attacked)
		{
			theEnemyTag = allianceTag;
		}

		// The colour is friendly when IsAllyMarch accepts the chosen tag, and the enemy colour
		// otherwise.
		string tagColor = IsAllyMarch(theEnemyTag) ? TextUtils.friendlyHex : TextUtils.enemyHex;

		// A null or empty tag yields an empty string, so no empty brackets appear. "ABC" becomes "
		// [ABC]" wrapped in the chosen colour.
		string enemyTag = string.IsNullOrEmpty(theEnemyTag) ? string.Empty : TextUtils.AddColorTags(" [" + theEnemyTag + "]", tagColor);

		return enemyTag;
	}

	/// <summary>
	/// Chooses the name with the same rule as GetEnemyTag: the target owner by default, the march
	/// owner when attacked.
	/// </summary>
	public static string GetEnemyName(NotificationSource source, string ownerName, string targetOwnerName)
	{
		string theEnemyName = targetOwnerName;

		if(source == NotificationSource.Attacked)
		{
			theEnemyName = ownerName;
		}

		return theEnemyName;
	}

	// Game Rules Methods
	public static string GetPlayerName(CombatDisplayData displayData, bool isEnemy)
	{
		string playerName = null;

		if (displayData.source == NotificationSource.Attacked)
		{
			playerName = isEnemy ? displayData.ownerName : displayData.targetOwnerName;
		}
		else
		{
			playerName = isEnemy ? displayData.targetOwnerName : displayData.ownerName;
		}

		return playerName;
	}

	public static long GetPlayerUid(CombatDisplayData displayData, bool isEnemy)
	{
		// The -1 start value is overwritten on both paths below, so the result always comes from
		// the display data.
		long playerUid = -1;

		if (displayData.source == NotificationSource.Attacked)
		{
			playerUid = isEnemy ? displayData.ownerUid : displayData.targetOwnerUid;
		}
		else
		{
			playerUid = isEnemy ? displayData.targetOwnerUid : displayData.ownerUid;
		}

		return playerUid;
	}

	/// <summary>
	/// The march owner sits at the start coordinates and the target at the destination, and isEnemy
	/// picks between them with the same role swap as GetPlayerName.
	/// </summary>
	public static Vector2 GetPlayerPosition(CombatDisplayData displayData, bool isEnemy)
	{
		if (displayData.source == NotificationSource.Attacked)
		{
			return isEnemy ? new Vector2(displayData.startX, displayData.startY) : new Vector2(displayData.destinationX, displayData.destinationY);
		}

		return isEnemy ? new Vector2(displayData.destinationX, displayData.destinationY) : new Vector2(displayData.startX, displayData.startY);
	}

	/// <summary>
	/// Returns the march owner's tag as stored, with no swap for the viewer's side, unlike
	/// GetEnemyTag.
	/// </summary>
	public static string GetOwnerAllianceTag(CombatDisplayData displayData)
	{
		return displayData.allianceTag;
	}

	/// <summary>
	/// Returns the target's tag as stored, again without the Attacked swap.
	/// </summary>
	public static string GetTargetAllianceTag(CombatDisplayData displayData)
	{
		return displayData.targetAllianceTag;
	}

	/// <summary>
	/// Returns a localization key, not text, for one of four cases: viewer attacked or was
	/// attacked, each with or without a rally. Callers must pass the result through
	/// GetScriptLanguageEntry.
	/// </summary>
	public static string ReturnDisplayString(NotificationSource source, bool isRally = false)
	{
		string displayMessage = isRally ? "your_rally_attacked_text" : "you_attacked_text";

		if(source == NotificationSource.Attacked)
		{
			displayMessage = isRally ? "attacked_by_rally_text" : "attacked_you_text";
		}
		return displayMessage;
	}

	/// <summary>
	/// When the viewer was attacked, victories and defeats swap while keeping their kind, so
	/// VictoryPower becomes DefeatPower, and draws stay as they are. The six listed Interact
	/// sources pass the outcome unchanged. Any other source, or an Attacked outcome outside the six
	/// cases, gives Error.
	/// </summary>
	public static CombatOutcome GetMarchOutcomeForDisplay(NotificationSource source, CombatOutcome outcome)
	{
		if (source == NotificationSource.Attacked)
		{
			switch (outcome)
			{
				case CombatOutcome.DefeatAnnihilation:
					return CombatOutcome.VictoryAnnihilation;
				case CombatOutcome.DefeatPower:
					return CombatOutcome.VictoryPower;

				case CombatOutcome.VictoryAnnihilation:
					return CombatOutcome.DefeatAnnihilation;
				case CombatOutcome.VictoryPower:
					return CombatOutcome.DefeatPower;

				case CombatOutcome.DrawPower:
					return CombatOutcome.DrawPower;
				case CombatOutcome.DrawAnnihilation:
					return CombatOutcome.DrawAnnihilation;
			}
		}
		else if (source == NotificationSource.InteractAttackCity ||
				 source == NotificationSource.InteractAttackMarch ||
				 source == NotificationSource.InteractAttackNpc ||
				 source == NotificationSource.InteractRally ||
				 source == NotificationSource.InteractRallyNPC ||
				 source == NotificationSource.InteractRallyMarch)
		{
			return outcome;
		}

		return CombatOutcome.Error;
	}

	/// <summary>
	/// Applies the same mapping as the overload above, reading source and outcome from the display
	/// data. A change to one mapping has to be made in both.
	/// </summary>
	public static CombatOutcome GetMarchOutcomeForDisplay(CombatDisplayData displayData)
	{
		if (displayData.source == NotificationSource.Attacked)
		{
			switch (displayData.outcome)
			{
				case CombatOutcome.DefeatAnnihilation:
					return CombatOutcome.VictoryAnnihilation;
				case CombatOutcome.DefeatPower:
					return CombatOutcome.VictoryPower;

				case CombatOutcome.VictoryAnnihilation:
					return CombatOutcome.DefeatAnnihilation;
				case CombatOutcome.VictoryPower:
					return CombatOutcome.DefeatPower;

				case CombatOutcome.DrawPower:
					return CombatOutcome.DrawPower;
				case CombatOutcome.DrawAnnihilation:
					return CombatOutcome.DrawAnnihilation;
			}
		}
		else if (displayData.source == NotificationSource.InteractAttackCity ||
				 displayData.source == NotificationSource.InteractAttackMarch ||
				 displayData.source == NotificationSource.InteractAttackNpc ||
				 displayData.source == NotificationSource.InteractRally ||
				 displayData.source == NotificationSource.InteractRallyNPC ||
				 displayData.source == NotificationSource.InteractRallyMarch)
		{
			return displayData.outcome;
		}

		return CombatOutcome.Error;
	}
}

// Hero Released
public class HeroReleasedMarchNotificationComponent : MarchNotificationComponent<CapturedHeroMarchNotification> {
	[Translate("Hero Released")]
	public const string title = "notification_hero_released_title";
	[Translate("{0} has been released by {1}")]
	public const string info = "notification_hero_released_info";

	/// <summary>
	/// heroReleasedData refers to the same object as notificationData, and both names are used
	/// below.
	/// </summary>
	public override GameObject GetNotificationUI(CapturedHeroMarchNotification notificationData, Transform transform) {
		CapturedHeroMarchNotification heroReleasedData = notificationData;

		// The icon prefab has room for two sprites, a header icon and a larger thumbnail, both
		// passed to SetBasicIconNotificationData.
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicIconNotificationPrefab, transform);

		// {0} is the released hero's name and {1} the captor's name, both inserted without colour
		// tags.
		string message = string.Format(LanguageContext.GetScriptLanguageEntry(info), notificationData.hero.name, heroReleasedData.captorName);

		ComponentPanelBasicIconNotification basicNotificationComponent = notificationUI.GetComponent<ComponentPanelBasicIconNotification>();

		// The numeric hero icon is cast to HeroAvatarType, converted to a thumbnail sprite name,
		// then loaded as a sprite.
		Sprite icon =  ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)notificationData.hero.icon));
		Sprite headerIcon = ResourceManager.GetActionSpriteResource("icon_hero");

		SetBasicIconNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), message, headerIcon, icon);

		return notificationUI;
	}
}

// Alliance
public class RescueAllianceNotificationComponent: NotificationComponent<RescueAllianceNotification>
{
	[Translate("Hero Rescued")]
	public const string title = "notification_rescue_alliance_title";
	[Translate("{0} has rescued {1}'s hero, {2}.")]
	public const string info = "notification_rescue_alliance_info";

	public override GameObject GetNotificationUI(RescueAllianceNotification notificationData, Transform transform)
	{
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicIconNotificationPrefab, transform);
		ComponentPanelBasicIconNotification basicNotificationComponent = notificationUI.GetComponent<ComponentPanelBasicIconNotification>();
		// Each of the three names is wrapped in white colour tags here in code, not in the
		// template. Translations therefore need only plain {0}, {1} and {2} slots.
		string message = string.Format(LanguageContext.GetScriptLanguageEntry(info), ("<color=white>" + notificationData.playerName + "</color>"), ("<color=white>" + notificationData.ownerName + "</color>"), ("<color=white>" + notificationData.hero.name + "</color>"));
		Sprite heroIcon =  ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)notificationData.hero.icon));
		Sprite actionIcon = ResourceManager.GetActionSpriteResource("icon_hero");
		// Arguments go in the same order as in the hero-released component: the action icon as
		// header icon, then the hero thumbnail.
		SetBasicIconNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), message, actionIcon, heroIcon);

		return notificationUI;
	}
}
