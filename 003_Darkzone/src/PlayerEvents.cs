/*
 * Subscriptions are made on whatever hub the current session returns at that moment, and Fire
 * methods raise on the hub that is current when they are called. Each Fire method goes through
 * Raise, which looks the hub up anew and invokes the single event its selector picks. Only
 * FireMarchEvent raises two events, in a fixed order.
 */
using System;
using MeltaTro.Data;

/// <summary>
/// The events of the current player's game. The current session holds one (GameSession.GetPlayerEvents());
/// the static methods reach it, and do nothing while there is no session. Listeners are called with
/// this hub as the sender, except where a Fire method says otherwise.
/// </summary>
public class PlayerEvents
{
	/// <summary>
	/// Field-like events: code outside this class can only add or remove handlers, and raising goes
	/// through the static Fire methods.
	/// </summary>
	public event EventHandler AccountEvent;
	public event EventHandler AllianceEvent;
	public event EventHandler BoostEvent;
	public event EventHandler CarrierEvent;
	public event EventHandler ChallengeEvent;
	public event EventHandler ChatEvent;
	public event EventHandler CityBuffEvent;
	public event EventHandler CityEvent;
	public event EventHandler CollectEvent;
	public event EventHandler CombatResultEvent;
	public event EventHandler ConversationEvent;
	public event EventHandler CounterEvent;
	public event EventHandler DroneEvent;
	public event EventHandler HeroEvent;
	public event EventHandler HeroSkillEvent;
	public event EventHandler MarchRewardEvent;
	public event EventHandler MessageEvent;
	public event EventHandler MissionEvent;
	public event EventHandler NotificationEvent;
	public event EventHandler ObjectiveEvent;
	public event EventHandler PlayerRewardEvent;
	public event EventHandler PlayerUpdateEvent;
	public event EventHandler RallyEvent;
	public event EventHandler ResearchEvent;
	public event EventHandler SecurableEvent;
	public event EventHandler StructureEvent;
	public event EventHandler TutorialEvent;
	public event EventHandler VipEvent;
	public event EventHandler WorldMapEvent;
	public event EventHandler MarchEvent;
	/// <summary>
	/// Raised right after MarchEvent by FireMarchEvent, with the same args.
	/// </summary>
	public event EventHandler MarchDelegate;
	public event EventHandler FriendEvent;
	public event EventHandler UnitProductionEvent;
	public event EventHandler InsufficientCostEvent;
	public event EventHandler SaleAddedEvent;
	public event EventHandler FreeSpinUpdate;
	public event EventHandler HeroEnergyChangedEvent;
	public event EventHandler HeroXpChangedEvent;
	public event EventHandler PowerChangedEvent;

	/// <summary>
	/// The hub of the current session, or null when there is none.
	/// </summary>
	public static PlayerEvents Get()
	{
		GameSession session = GameSession.GetCurrentSession();
		// GetCurrentSession is consulted on every call, so two calls can return different hubs.
		return session == null ? null : session.GetPlayerEvents();
	}

	/// <summary>
	/// Runs the action with the current hub; does nothing when there is none.
	/// </summary>
	public static void HandlePlayerEvents(Action<PlayerEvents> action)
	{
		// Example: NotificationsHUDPanel.OnDestroy unsubscribes through this method; without a
		// session the lambda is not run and nothing is removed.
		PlayerEvents events = Get();
		if (events != null)
		{
			action(events);
		}
	}

	/// <summary>
	/// Calls the listeners of the event that pick chooses on the current hub, with the hub as the sender
	/// unless one is given; does nothing without a session.
	/// </summary>
	private static void Raise(Func<PlayerEvents, EventHandler> pick, object sender, EventArgs args)
	{
		// The selector is needed because an event's delegate can be read only inside this class.
		// The lambdas in the Fire methods are written here, so they can return it.
		PlayerEvents events = Get();
		if (events == null)
		{
			return;
		}
		// The delegate is read once, so a listener added or removed while listeners run takes
		// effect from the next Raise. With no listeners it is null and nothing runs.
		EventHandler handler = pick(events);
		if (handler != null)
		{
			// A null sender becomes the hub, so listeners get a non-null sender.
			handler(sender ?? events, args);
		}
	}

	public static void FireAccountEvent(AccountEventArgs args)
	{
		// Passes no sender, so listeners get the hub.
		Raise(e => e.AccountEvent, null, args);
	}

	public static void FireAllianceEvent(AllianceEventArgs args)
	{
		Raise(e => e.AllianceEvent, null, args);
	}

	public static void FireBoostEvent(BoostEventArgs args)
	{
		Raise(e => e.BoostEvent, null, args);
	}

	public static void FireCarrierEvent(CarrierEventArgs args)
	{
		Raise(e => e.CarrierEvent, null, args);
	}

	public static void FireChallengeEvent(ChallengeEventArgs args)
	{
		Raise(e => e.ChallengeEvent, null, args);
	}

	public static void FireChatEvent(ChatEventArgs args)
	{
		Raise(e => e.ChatEvent, null, args);
	}

	public static void FireCityBuffEvent(CityBuffEventArgs args)
	{
		Raise(e => e.CityBuffEvent, null, args);
	}

	public static void FireCityEvent(CityEventArgs args)
	{
		Raise(e => e.CityEvent, null, args);
	}

	public static void FireCollectEvent(CollectEventArgs args)
	{
		Raise(e => e.CollectEvent, null, args);
	}

	public static void FireCombatResultEvent(CombatResultEventArgs args)
	{
		Raise(e => e.CombatResultEvent, null, args);
	}

	public static void FireConversationEvent(ConversationEventArgs args)
	{
		Raise(e => e.ConversationEvent, null, args);
	}

	public static void FireCounterUpdateEvent(CounterEventArgs args)
	{
		Raise(e => e.CounterEvent, null, args);
	}

	public static void FireDroneEvent(DroneEventArgs args)
	{
		Raise(e => e.DroneEvent, null, args);
	}

	public static void FireHeroEvent(HeroEventArgs args)
	{
		Raise(e => e.HeroEvent, null, args);
	}

	public static void FireHeroSkillEvent(HeroSkillEventArgs args)
	{
		Raise(e => e.HeroSkillEvent, null, args);
	}

	public static void FireMarchRewardEvent(MarchRewardEventArgs args)
	{
		Raise(e => e.MarchRewardEvent, null, args);
	}

	public static void FireMessageEvent(MessageEventArgs args)
	{
		Raise(e => e.MessageEvent, null, args);
	}

	public static void FireMissionEvent(MissionEventArgs args)
	{
		Raise(e => e.MissionEvent, null, args);
	}

	public static void FireNotificationEvent(NotificationEventArgs args)
	{
		Raise(e => e.NotificationEvent, null, args);
	}

	public static void FireObjectiveEvent(ObjectiveEventArgs args)
	{
		Raise(e => e.ObjectiveEvent, null, args);
	}

	public static void FirePlayerRewardEvent(PlayerRewardEventArgs args)
	{
		Raise(e => e.PlayerRewardEvent, null, args);
	}

	public static void FirePlayerUpdateEvent(PlayerUpdateEventArgs args)
	{
		Raise(e => e.PlayerUpdateEvent, null, args);
	}

	public static void FireRallyEvent(RallyEventArgs args)
	{
		Raise(e => e.RallyEvent, null, args);
	}

	public static void FireResearchEvent(ResearchEventArgs args)
	{
		Raise(e => e.ResearchEvent, null, args);
	}

	public static void FireSecurableEvent(SecurableEventArgs args)
	{
		Raise(e => e.SecurableEvent, null, args);
	}

	public static void FireStructureEvent(StructureEventArgs args)
	{
		Raise(e => e.StructureEvent, null, args);
	}

	public static void FireTutorialEvent(TutorialEventArgs args)
	{
		Raise(e => e.TutorialEvent, null, args);
	}

	public static void FireVipEvent(VipEventArgs args)
	{
		Raise(e => e.VipEvent, null, args);
	}

	public static void FireWorldMapEvent(WorldMapEventArgs args)
	{
		Raise(e => e.WorldMapEvent, null, args);
	}

	/// <summary>
	/// The friend args come from the Scripts.Events namespace, unlike the other args types.
	/// </summary>
	public static void FireFriendEvent(Scripts.Events.FriendEventArgs args)
	{
		Raise(e => e.FriendEvent, null, args);
	}

	public static void FireMarchEvent(MarchEventArgs args)
	{
		// Two separate Raise calls: MarchEvent listeners run first, then MarchDelegate listeners,
		// each after looking up the hub again.
		Raise(e => e.MarchEvent, null, args);
		Raise(e => e.MarchDelegate, null, args);
	}

	/// <summary>
	/// Listeners tell the queues apart by the sender.
	/// </summary>
	public static void FireUnitProductionEvent(ProductionQueueEventArgs args)
	{
		// The queue in the args is the sender; a null queue falls back to the hub through Raise.
		Raise(e => e.UnitProductionEvent, args.queue, args);
	}

	/// <summary>
	/// The cost that could not be paid is the sender.
	/// </summary>
	public static void FireInsufficientCostEvent(Cost cost)
	{
		// A null cost also falls back to the hub as sender. The args are EventArgs.Empty, so the
		// cost reaches listeners only as the sender.
		Raise(e => e.InsufficientCostEvent, cost, EventArgs.Empty);
	}

	public static void FireSaleAdded(Sale sale)
	{
		// As with the cost, the sale is the sender and the args carry nothing.
		Raise(e => e.SaleAddedEvent, sale, EventArgs.Empty);
	}

	public static void FireFreeSpinUpdateEvent()
	{
		// These events carry no data: the sender is the hub and the args are EventArgs.Empty.
		Raise(e => e.FreeSpinUpdate, null, EventArgs.Empty);
	}

	public static void FireHeroEnergyChangedEvent()
	{
		Raise(e => e.HeroEnergyChangedEvent, null, EventArgs.Empty);
	}

	public static void FireHeroXpChangedEvent()
	{
		Raise(e => e.HeroXpChangedEvent, null, EventArgs.Empty);
	}

	public static void FirePowerChangedEvent()
	{
		Raise(e => e.PowerChangedEvent, null, EventArgs.Empty);
	}
}
