/*
 * Builds the notification-list entries for alliance events. AllianceNotification reads the acting
 * member's uid and name from the notification payload when it is constructed, and it fixes the
 * category to Alliance. Each subclass holds a title key and a body key. Its GetNotificationUI
 * instantiates the basic notification prefab under the given transform, formats the localized body
 * with names (and, for rank changes, the rank name), picks an icon and passes everything to
 * SetBasicNotificationData. Subclasses built on AllianceTargetNotification or
 * AllianceRankNotification also use the inherited targetName and newRank. Each GetNotificationUI
 * call instantiates a new GameObject and returns it.
 */
using BelsaNex.ClientUnity.Data;
using Darkzone.Localization;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
/// <summary>
/// Base for the alliance notifications: the member who acted, by player_uid and player_name.
/// </summary>
public class AllianceNotification : MeltaTro.Data.BaseNotification
{
	public long playerUid;
	public string playerName;

	/// <summary>
	/// Both fields are read from the payload at construction, so every subclass has them before
	/// GetNotificationUI runs. The subclass constructors here are empty and rely on this parsing.
	/// </summary>
	public AllianceNotification(Notification notification) : base(notification)
	{
		playerUid = ParseLong("player_uid");
		playerName = ParseString("player_name");
	}

	/// <summary>
	/// Sealed, so every alliance subclass is filed under the Alliance category and none of them can
	/// report another type.
	/// </summary>
	public sealed override NotificationType NotificationType
	{
		get { return NotificationType.Alliance; }
	}
}
public class CreateAllianceNotification : AllianceNotification
{
	/// <summary>
	/// Each const is the lookup key passed to LanguageContext.GetScriptLanguageEntry. The Translate
	/// attribute beside it carries the English text of that entry, here with {0} for the creator's
	/// name.
	/// </summary>
	[Translate("Alliance Created", false)]
	public const string title = "notification_create_alliance_title";
	[Translate("The alliance has been created by {0}.", false)]
	public const string info = "notification_create_alliance_info"; //0: playerName

	public CreateAllianceNotification(Notification notification) : base(notification)
	{
	}

	/// <summary>
	/// Parents a new prefab instance under the given transform, fills it through
	/// SetBasicNotificationData and returns it to the caller.
	/// </summary>
	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotification = playerGO.GetComponent<ComponentPanelBasicNotification>();

		// This template has no color tags of its own, so the name is wrapped in white here. For a
		// name N the body reads "The alliance has been created by <color=white>N</color>."
		string bodyText = string.Format(LanguageContext.GetScriptLanguageEntry(info), "<color=white>" + playerName + "</color>");
		Sprite icon = ResourceManager.GetActionSpriteResource("icon_alliance");

		SetBasicNotificationData(basicNotification, LanguageContext.GetScriptLanguageEntry(title), bodyText, icon);

		return playerGO;
	}
}
public class DeclineInviteAllianceNotification : AllianceNotification
{
	[Translate("Invitation Declined", false)]
	public const string title = "notification_decline_invite_alliance_title";
	[Translate("<color=white>{0}</color> declined the invite to join the alliance.", false)]
	public const string info = "notification_decline_invite_alliance_info"; //0: player name
	public DeclineInviteAllianceNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotification = playerGO.GetComponent<ComponentPanelBasicNotification>();

		// The name is passed bare because this template already wraps {0} in white tags; adding
		// them here as well would double them.
		string bodyText = string.Format(LanguageContext.GetScriptLanguageEntry(info), playerName);
		Sprite icon = ResourceManager.GetActionSpriteResource("icon_alliance");

		SetBasicNotificationData(basicNotification, LanguageContext.GetScriptLanguageEntry(title), bodyText, icon);

		return playerGO;
	}
}
public class DemoteAllianceNotification : AllianceRankNotification
{
	[Translate("Member Demoted", false)]
	public const string title = "notification_demote_alliance_title";
	[Translate("<color=white>{0}</color> has been demoted to <color=white>{1}</color> by <color=white>{2}</color>.", false)]
	public const string info = "notification_demote_alliance_info"; //0: Target name, 1: Rank name, 2: Player name

	public DemoteAllianceNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotification = playerGO.GetComponent<ComponentPanelBasicNotification>();

		// The three slots go in template order: the target, then the rank name resolved from
		// newRank by LanguageContextHelper, then the acting player. The template colors every slot
		// itself.
		string bodyText = string.Format(LanguageContext.GetScriptLanguageEntry(info), targetName, LanguageContextHelper.GetAllianceRankNameFromMold(newRank), playerName);
		// Rank changes take their icon from the alliance icon set, not the action icons used by
		// the other alliance entries.
		Sprite icon = ResourceManager.GetAllianceIconSpriteResource("icon_alliance_demote");

		SetBasicNotificationData(basicNotification, LanguageContext.GetScriptLanguageEntry(title), bodyText, icon);

		return playerGO;
	}
}
public class InviteAllianceNotification : AllianceTargetNotification
{
	[Translate("New Member Invited", false)]
	public const string title = "notification_invite_alliance_title";
	[Translate("{0} has invited {1} to join the alliance.", false)]
	public const string info = "notification_invite_alliance_info"; //0: Inviter name, 1: Invited name

	public InviteAllianceNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotification = playerGO.GetComponent<ComponentPanelBasicNotification>();

		// The inviter goes in {0} and the invitee in {1}. Both are wrapped in white because this
		// template carries no tags.
		string bodyText = string.Format(LanguageContext.GetScriptLanguageEntry(info), "<color=white>" + playerName + "</color>", "<color=white>" + targetName + "</color>");
		Sprite icon = ResourceManager.GetActionSpriteResource("icon_alliance");

		SetBasicNotificationData(basicNotification, LanguageContext.GetScriptLanguageEntry(title), bodyText, icon);

		return playerGO;
	}
}
public class JoinAllianceNotification : AllianceNotification
{
	[Translate("New Member Joined", false)]
	public const string title = "notification_join_alliance_title";
	[Translate("{0} has joined the alliance.", false)]
	public const string info = "notification_join_alliance_info"; //0: Player name

	public JoinAllianceNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotification = playerGO.GetComponent<ComponentPanelBasicNotification>();

		// The name is wrapped in white here because this template has no tags.
		string bodyText = string.Format(LanguageContext.GetScriptLanguageEntry(info), "<color=white>" + playerName + "</color>");
		Sprite icon = ResourceManager.GetActionSpriteResource("icon_alliance");

		SetBasicNotificationData(basicNotification, LanguageContext.GetScriptLanguageEntry(title), bodyText, icon);

		return playerGO;
	}
}
public class KickAllianceNotification : AllianceTargetNotification
{
	[Translate("Member Kicked", false)]
	public const string title = "notification_kick_alliance_title";
	[Translate("<color=white>{0}</color> has kicked <color=white>{1}</color> from the alliance.", false)]
	public const string info = "notification_kick_alliance_info"; // 0: kicker name, 1: kicked name

	public KickAllianceNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotification = playerGO.GetComponent<ComponentPanelBasicNotification>();

		// The kicker goes in {0} and the kicked member in {1}. Both are passed bare because the
		// template already colors them.
		string bodyText = string.Format(LanguageContext.GetScriptLanguageEntry(info), playerName, targetName);
		Sprite icon = ResourceManager.GetActionSpriteResource("icon_alliance");

		SetBasicNotificationData(basicNotification, LanguageContext.GetScriptLanguageEntry(title), bodyText, icon);

		return playerGO;
	}
}
public class LeaderAllianceNotification : AllianceTargetNotification
{
	[Translate("New Leader", false)]
	public const string title = "notification_leader_alliance_title";
	[Translate("{0} has been made leader of the alliance by {1}.", false)]
	public const string info = "notification_leader_alliance_info"; // 0: new leader name, 1: promoter name

	public LeaderAllianceNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotification = playerGO.GetComponent<ComponentPanelBasicNotification>();

		// An empty or null acting name falls back to the localized "support_text" entry, so the
		// {1} slot is never blank.
		string pName = string.IsNullOrEmpty(playerName) ? LanguageContext.GetScriptLanguageEntry("support_text") : playerName;
		// The order is target then actor, the reverse of the invite and kick entries: {0} is the
		// new leader and {1} is whoever made them leader.
		string bodyText = string.Format(LanguageContext.GetScriptLanguageEntry(info), "<color=white>" + targetName + "</color>", "<color=white>" + pName + "</color>");
		Sprite icon = ResourceManager.GetActionSpriteResource("icon_alliance");

		SetBasicNotificationData(basicNotification, LanguageContext.GetScriptLanguageEntry(title), bodyText, icon);

		return playerGO;
	}
}
public class LeaveAllianceNotification : AllianceNotification
{
	[Translate("Member Left", false)]
	public const string title = "notification_leave_alliance_title";
	[Translate("<color=white>{0}</color> has left the alliance.", false)]
	public const string info = "notification_leave_alliance_info"; //0: player name

	public LeaveAllianceNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
		ComponentPanelBasicNotification basicNotification = playerGO.GetComponent<ComponentPanelBasicNotification>();

		// The name is passed bare because the template colors it.
		string bodyText = string.Format(LanguageContext.GetScriptLanguageEntry(info), playerName);
		Sprite icon = ResourceManager.GetActionSpriteResource("icon_alliance");

		SetBasicNotificationData(basicNotification, LanguageContext.GetScriptLanguageEntry(title), bodyText, icon);

		return playerGO;
	}
}
public class PromoteAllianceNotification : AllianceRankNotification
{
	[Translate("Member Promoted", false)]
	public const string title = "notification_promote_alliance_title";
	[Translate("<color=white>{0}</color> has been promoted to <color=white>{1}</color> by <color=white>{2}</color>.", false)]
	public const string info = "notification_promote_alliance_info"; // 0: Target name, 1: Rank name, 2: Player name (default Support)

	public PromoteAllianceNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);

		// This is the same empty-name fallback as the leader entry, but it uses the fixed text
		// "Support" rather than a localized entry.
		string pName = string.IsNullOrEmpty(playerName) ? "Support" : playerName;
		ComponentPanelBasicNotification basicNotification = playerGO.GetComponent<ComponentPanelBasicNotification>();

		// Template order is the target, then the new rank name from newRank, then the actor name
		// after the fallback.
		string bodyText = string.Format(LanguageContext.GetScriptLanguageEntry(info), targetName, LanguageContextHelper.GetAllianceRankNameFromMold(newRank), pName);
		Sprite icon = ResourceManager.GetAllianceIconSpriteResource("icon_alliance_promote");

		SetBasicNotificationData(basicNotification, LanguageContext.GetScriptLanguageEntry(title), bodyText, icon);

		return playerGO;
	}
}
