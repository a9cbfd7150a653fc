/*
 * Built once per event handler, it registers itself on construction and relays that handler's chat
 * events through ChatEvents until Dispose unhooks them. For each incoming event it first raises
 * the parsed network event. It then runs the processor registered for that type, if there is one.
 * When the type also names a notification event, it fills, validates and routes that notification
 * by subtype. A notification that fails validation or has no processor is logged and dropped, even
 * though its network event was already raised.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Event;
using BelsaNex.ClientUnity.Net.Notifications;
using Darkzone.Net;
using LitJson;

/// <summary>
/// Handles the player and alliance events the server pushes over TCP: each event is parsed, raised
/// as a network event and handed to the processor of its type; a notification is added to the
/// player (or alliance), handled by the processor of its subtype and raised as a notification
/// event. Chat events of the session are passed on through ChatEvents.
/// </summary>
public class NetProcessor : INetworkEventPacketHandler
{
	public event EventHandler ChatEvents;

	private readonly NetworkEventHandler eventHandler;
	private readonly INetworkEventParser parser = new NetworkEventParser();
	/// <summary>
	/// Keyed by the server's event type; Dictionary.Add throws on a duplicate key, so each type can
	/// be registered only once.
	/// </summary>
	private readonly Dictionary<string, INetEventProcessor> eventProcessors = new Dictionary<string, INetEventProcessor>();
	private readonly Dictionary<string, INotificationProcessor> notificationProcessors = new Dictionary<string, INotificationProcessor>();

	public NetProcessor(NetworkEventHandler eventHandler)
	{
		this.eventHandler = eventHandler;

		eventProcessors.Add("player_message", new PlayerMessageEventProcessor());
		eventProcessors.Add("player_cache", new PlayerCacheEventProcessor());
		eventProcessors.Add("player_reward", new PlayerRewardEventProcessor());
		eventProcessors.Add("alliance_help_remove", new AllianceHelpRemoveEventProcessor());
		eventProcessors.Add("player_help", new PlayerHelpEventProcessor());
		eventProcessors.Add("player_stationed_unit", new StationedUnitEventProcessor());

		notificationProcessors.Add(EnumUtils.GetNotificationSubtype(NotificationType.March), new MarchNotificationProcessor());
		notificationProcessors.Add(EnumUtils.GetNotificationSubtype(NotificationType.Misc), new MiscNotificationProcessor());
		notificationProcessors.Add(EnumUtils.GetNotificationSubtype(NotificationType.Progress), new ProgressNotificationProcessor());
		notificationProcessors.Add(EnumUtils.GetNotificationSubtype(NotificationType.Social), new SocialNotificationProcessor());
		notificationProcessors.Add(EnumUtils.GetNotificationSubtype(NotificationType.Alliance), new AllianceNotificationProcessor());

		eventHandler.RegisterPacketHandler(this);
		eventHandler.ChatEvents += OnChatEvent;
	}

	/// <summary>
	/// The processor of a notification subtype ("march", "misc", ...); null for an unknown one.
	/// </summary>
	public INotificationProcessor GetNotificationProcessor(string subtype)
	{
		INotificationProcessor processor;
		return subtype != null && notificationProcessors.TryGetValue(subtype, out processor) ? processor : null;
	}

	public bool HandlesEventType(string type)
	{
		// A type is accepted when it has an event processor or when the parser yields a
		// notification event for it.
		return eventProcessors.ContainsKey(type) || parser.CreateNotificationEvent(type) != null;
	}

	public void ParseEvent(MoldManager moldManager, JsonData networkData)
	{
		// A missing or non-string "type" entry makes this line throw before any event is raised.
		string type = (string)networkData["type"];

		AbstractNetworkEvent networkEvent = parser.ParseEvent(type, networkData);
		eventHandler.FireNetworkEvent(this, networkEvent);

		INetEventProcessor eventProcessor;
		if (eventProcessors.TryGetValue(type, out eventProcessor))
		{
			eventProcessor.HandleEvent(this, networkEvent);
		}

		// A fresh notification object on each call, filled from the same JSON as the network
		// event.
		AbstractNotificationEvent notificationEvent = parser.CreateNotificationEvent(type);
		if (notificationEvent == null)
		{
			return;
		}

		JsonParserUtils.ParseObject(moldManager, notificationEvent, networkData);
		if (!notificationEvent.ValidateNotification())
		{
			LogUtils.LogWarning("Invalid notification event: " + networkData.ToJson());
			return;
		}

		INotificationProcessor notificationProcessor = GetNotificationProcessor(notificationEvent.GetNotificationType());
		if (notificationProcessor == null)
		{
			LogUtils.LogWarning("No processor for notification subtype: " + notificationEvent.GetNotificationType());
			return;
		}

		// The notification is added first, so the subtype processor and the listeners of the fired
		// event already find it stored.
		notificationProcessor.AddNotification(notificationEvent.GetNotification());
		notificationProcessor.HandleNotification(this, notificationEvent);
		eventHandler.FireNotificationEvent(this, notificationEvent);
	}

	private void OnChatEvent(object sender, EventArgs e)
	{
		if (ChatEvents != null)
		{
			// Re-raised with the original sender, so subscribers see the handler as the source,
			// not this processor.
			ChatEvents(sender, e);
		}
	}

	public void Reset()
	{
	}

	public void Dispose()
	{
		eventHandler.ChatEvents -= OnChatEvent;
		// Clearing the event drops every outside subscriber.
		ChatEvents = null;
	}
}
