/*
 * Chooses the builder of a notification's card from a two-level table, looking up the notification
 * type first and the source second. When the pair has no entry, the notification's own
 * GetNotificationUI builds the card. The private constructor fills the table once, the first time
 * Instance is called; after that, only CreateNotificationUI reads it. A source such as Invite or
 * RallyStart can sit under more than one type, with a different component for each. One component
 * class can serve several sources, each through its own instance. Adding a card kind means adding
 * one Register call in the constructor.
 */
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine;

/// <summary>
/// Builds the card of a notification with the component registered for its type and source; a
/// notification no component is registered for builds its own card.
/// </summary>
public class NotificationComponentFactory
{
	/// <summary>
	/// The single factory. It is null until the first Instance call creates it, and every later
	/// call returns the same object, so the registrations run only once.
	/// </summary>
	private static NotificationComponentFactory instance;

	/// <summary>
	/// Keyed by type, then by source, because a source alone does not pick the component: Invite
	/// under Social and Invite under Alliance map to different components. An inner dictionary
	/// exists only for a type that at least one Register call used.
	/// </summary>
	private readonly Dictionary<NotificationType, Dictionary<NotificationSource, INotificationComponent>> components =
		new Dictionary<NotificationType, Dictionary<NotificationSource, INotificationComponent>>();

	/// <summary>
	/// Lazy accessor. The first call constructs the factory and every component it registers, so
	/// that call is the costly one; later calls only return the stored object.
	/// </summary>
	public static NotificationComponentFactory Instance()
	{
		if (instance == null)
		{
			instance = new NotificationComponentFactory();
		}
		return instance;
	}

	/// <summary>
	/// Private, so Instance is the only way to get a factory. The calls run in order, and a later
	/// Register of the same type and source replaces the earlier component, so the last line for a
	/// pair wins.
	/// </summary>
	private NotificationComponentFactory()
	{
		Register(NotificationType.March, NotificationSource.IncomingMarch, new IncomingMarchMarchNotificationComponent());
		// Attacked and the attack and rally interactions (InteractAttackMarch, InteractAttackCity,
		// InteractRally, InteractRallyMarch) all build their cards with
		// CombatMarchNotificationComponent, each through a separate instance.
		Register(NotificationType.March, NotificationSource.Attacked, new CombatMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.Scouted, new ScoutedNotificationComponent());
		Register(NotificationType.March, NotificationSource.AssistDeparted, new AssistDepartedMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.Return, new ReturnMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.Interacting, new MarchInteractingNotificationComponent());
		Register(NotificationType.March, NotificationSource.Recall, new RecallMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractAssist, new InteractAssistMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractDelivery, new InteractDeliveryMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.StationReturning, new StationReturningMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractAttackMarch, new CombatMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractAttackCity, new CombatMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractScout, new InteractScoutMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractFailed, new InteractFailedMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractTransfer, new InteractTransferMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractBuild, new InteractBuildMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractGather, new InteractGatherMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractAttackNpc, new InteractAttackNpcMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractContest, new InteractContestMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractSecure, new InteractSecureMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractHunt, new InteractHuntMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.HeroReturned, new HeroReturnedMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.HeroReleased, new HeroReleasedMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.ReceivedAssist, new ReceivedAssistMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.ReceivedDelivery, new ReceivedDeliveryMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.ReceivedJoinRally, new ReceivedJoinRallyNotificationComponent());
		Register(NotificationType.March, NotificationSource.RallyStart, new RallyStartNotificationComponent());
		Register(NotificationType.March, NotificationSource.JoinRallyReturning, new JoinRallyReturningNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractJoinRally, new InteractJoinRallyNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractRally, new CombatMarchNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractRallyNPC, new InteractRallyNPCNotificationComponent());
		Register(NotificationType.March, NotificationSource.InteractRallyMarch, new CombatMarchNotificationComponent());

		// Misc, Progress and Social get only the sources listed. Any other source of these types
		// falls back to the notification's own card.
		Register(NotificationType.Misc, NotificationSource.HeroExecuted, new HeroExecutedMiscNotificationComponent());
		Register(NotificationType.Misc, NotificationSource.HeroRevived, new HeroRevivedMiscNotificationComponent());
		Register(NotificationType.Misc, NotificationSource.DroneReady, new DroneReadyMiscNotificationComponent());
		Register(NotificationType.Misc, NotificationSource.DroneReturned, new DroneReturnedMiscNotificationComponent());
		Register(NotificationType.Misc, NotificationSource.CityDemolished, new CityDemolishedMiscNotificationComponent());
		Register(NotificationType.Misc, NotificationSource.SaleAvailable, new SaleAvailableMiscNotificationComponent());
		Register(NotificationType.Misc, NotificationSource.CityNuked, new CityNukedMiscNotificationComponent());
		Register(NotificationType.Misc, NotificationSource.MarchNuked, new MarchNukedMiscNotificationComponent());
		Register(NotificationType.Misc, NotificationSource.TitleGranted, new TitleGrantedMiscNotificationComponent());
		Register(NotificationType.Misc, NotificationSource.TitleRevoked, new TitleRevokedMiscNotificationComponent());

		Register(NotificationType.Progress, NotificationSource.HeroLevelup, new HeroLevelupProgressNotificationComponent());
		Register(NotificationType.Progress, NotificationSource.ResearchLevelup, new ResearchLevelupProgressNotificationComponent());
		Register(NotificationType.Progress, NotificationSource.StructureLevelup, new StructureLevelupProgressNotificationComponent());
		Register(NotificationType.Progress, NotificationSource.VipLevelup, new VipLevelupProgressNotificationComponent());
		Register(NotificationType.Progress, NotificationSource.ProductionComplete, new ProductionCompleteProgressNotificationComponent());

		// Invite, Kick, Leader, Promote, Demote and AllyUpgrade reappear under Alliance below with
		// their Alliance components; the type key keeps the two sets apart.
		Register(NotificationType.Social, NotificationSource.Invite, new InviteSocialNotificationComponent());
		Register(NotificationType.Social, NotificationSource.Kick, new KickSocialNotificationComponent());
		Register(NotificationType.Social, NotificationSource.Leader, new LeaderSocialNotificationComponent());
		Register(NotificationType.Social, NotificationSource.Promote, new PromoteSocialNotificationComponent());
		Register(NotificationType.Social, NotificationSource.Demote, new DemoteSocialNotificationComponent());
		Register(NotificationType.Social, NotificationSource.AllyUpgrade, new AllyUpgradeSocialNotificationComponent());
		Register(NotificationType.Social, NotificationSource.AllyRescue, new AllyRescueSocialNotificationComponent());

		Register(NotificationType.Alliance, NotificationSource.Create, new CreateAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.DeclineInvite, new DeclineInviteAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.Join, new JoinAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.Leave, new LeaveAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.Invite, new InviteAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.Kick, new KickAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.Leader, new LeaderAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.Promote, new PromoteAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.Demote, new DemoteAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.NameChange, new NameChangeAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.Edit, new EditAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.UseItem, new UseItemAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.OutpostCreated, new OutpostCreatedAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.AllyUpgrade, new AllyUpgradeAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.Rescue, new RescueAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.Teleport, new TeleportAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.Rally, new RallyAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.RallyStart, new RallyStartAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.RallyCancel, new RallyCancelAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.RallyFailed, new RallyFailedAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.RallyComplete, new RallyCompleteAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.AdminEdit, new AdminEditNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.ActivateLocation, new ActivateLocationAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.AddedNapAlliance, new AddedNapAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.RemovedNapAlliance, new RemovedNapAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.NapViolation, new ViolatedNapAllianceNotificationComponent());
		// InteractRally and InteractRallyMarch share one component class here, just as they share
		// CombatMarchNotificationComponent under March. InteractRallyNPC has its own component
		// under both types.
		Register(NotificationType.Alliance, NotificationSource.InteractRally, new InteractRallyAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.InteractRallyNPC, new InteractRallyNPCAllianceNotificationComponent());
		Register(NotificationType.Alliance, NotificationSource.InteractRallyMarch, new InteractRallyAllianceNotificationComponent());
	}

	/// <summary>
	/// Adds one entry, creating the inner dictionary the first time a type is seen. Example: the
	/// first March call finds no March entry, adds an empty dictionary for it and stores
	/// IncomingMarch; the second call finds that dictionary and only adds Attacked.
	/// </summary>
	private void Register(NotificationType type, NotificationSource source, INotificationComponent component)
	{
		Dictionary<NotificationSource, INotificationComponent> bySource;
		if (!components.TryGetValue(type, out bySource))
		{
			bySource = new Dictionary<NotificationSource, INotificationComponent>();
			// Add is only reached after TryGetValue missed, so it cannot hit an existing type key.
			components.Add(type, bySource);
		}
		// Unlike Add, the indexer overwrites an existing source instead of throwing, which is what
		// lets a repeated pair replace its component.
		bySource[source] = component;
	}

	/// <summary>
	/// Builds the card under parent and returns whatever the component or the notification returns.
	/// NotificationsPanel.SpawnNotificationUI tolerates a null result and then tracks nothing.
	/// </summary>
	public GameObject CreateNotificationUI(BaseNotification baseNotification, Transform parent)
	{
		Dictionary<NotificationSource, INotificationComponent> bySource;
		INotificationComponent component;
		// Both lookups must hit. A type with no registrations at all and a registered type without
		// this source both go to the fallback, for example a Progress notification whose source is
		// not one of the five registered.
		if (components.TryGetValue(baseNotification.NotificationType, out bySource) && bySource.TryGetValue(baseNotification.source, out component))
		{
			return component.CreateNotificationUI(baseNotification, parent);
		}
		// Fallback: the notification builds its own card, the same path any unregistered pair
		// takes.
		return baseNotification.GetNotificationUI(parent);
	}
}
