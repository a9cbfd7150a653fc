/*
 * Listens for mold packets on the TCP packet filter and for the connection's disconnect. For each
 * JSON packet it reads the "type" string and hands the whole packet, with the game manager's mold
 * manager, to the first registered packet handler that claims that type. The four Fire methods
 * pass a source and arguments to MessageQueue.Invoke together with one of the four public events.
 * A disconnect resets every handler. Dispose clears the events, disposes the handlers and removes
 * both subscriptions.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Net.Tcp;
using BelsaNex.ClientFramework.Net.Tcp.Packet;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace BelsaNex.ClientUnity.Net.Event
{
    /// <summary>
    /// Dispatches network event packets to the registered packet handlers and fires the resulting events.
    /// </summary>
    public class NetworkEventHandler : IDisposable
    {
        /// <summary>
        /// Searched front to back, so when two handlers claim the same type, the one registered
        /// first gets every packet of that type.
        /// </summary>
        private readonly List<INetworkEventPacketHandler> packetHandlers;
        private readonly IGameManager gameManager;

        public event EventHandler NetworkEvents;
        public event EventHandler NotificationEvents;
        public event EventHandler ChatEvents;
        public event EventHandler RealmEvents;


        public NetworkEventHandler(IGameManager gameManager)
        {
            this.gameManager = gameManager;
            // Subscriptions are made in the constructor, so the network handler's tcpHandler must
            // already exist; only Dispose removes them again.
            var tcp = gameManager.GetNetworkHandler().tcpHandler;

            tcp.PacketHandler.GetPacketFilter(TcpPacketType.MoldPacket).PacketReceived += OnPacketReceived;
            tcp.Connection.DisconnectedEvent += OnDisconnectedEvent;

            packetHandlers = new List<INetworkEventPacketHandler>();
        }

        /// <summary>
        /// Returns null when no handler claims the type, for example an unknown type string; the
        /// caller then drops the packet without logging.
        /// </summary>
        private INetworkEventPacketHandler GetPacketHandler(string eventType)
        {
            foreach (INetworkEventPacketHandler packetHandler in packetHandlers)
            {
                if (packetHandler.HandlesEventType(eventType))
                {
                    return packetHandler;
                }
            }
            return null;
        }

        public void RegisterPacketHandler(INetworkEventPacketHandler handler)
        {
            packetHandlers.Add(handler);
        }

        /// <summary>
        /// Each disconnect triggers one Reset call on every registered handler.
        /// </summary>
        private void OnDisconnectedEvent(object sender, EventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Reads the event type of a received packet and passes the packet on for parsing.
        /// </summary>
        private void OnPacketReceived(object sender, EventArgs e)
        {
            // Any packet arguments that are not JsonEventArgs are ignored.
            var args = e as JsonEventArgs;
            if (args == null)
            {
                return;
            }

            var json = args.json;

            var type = json.Get("type");
            // A packet whose "type" is missing or is not a string, such as a number, is skipped
            // silently.
            if (type != null && type.IsString)
            {
                var typeName = (string) type;
                // Exceptions thrown while a handler parses are logged and swallowed, so a bad
                // packet does not propagate out of the packet filter's event.
                try
                {
                    ParsePacketEvent(typeName, json);
                }
                catch (Exception ex)
                {
                    FrameworkLogger.Exception(ex);
                }
            }
        }

        /// <summary>
        /// Parses the packet with the handler registered for its event type.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="root"></param>
        private void ParsePacketEvent(string type, JsonData root)
        {
            var packetHandler = GetPacketHandler(type);
            if (packetHandler != null)
            {
                // The cast requires the mold manager to be the concrete MoldManager; any other
                // type throws InvalidCastException, which OnPacketReceived's catch then logs.
                packetHandler.ParseEvent((MoldManager) gameManager.GetMoldManager(), root);
            }
        }

        /// <summary>
        /// Fires network events
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        public void FireNetworkEvent(object source, EventArgs e)
        {
            // The event delegate itself is passed along, so MessageQueue.Invoke receives null when
            // nothing has subscribed.
            MessageQueue.Invoke(NetworkEvents, source, e);
        }

        /// <summary>
        /// Fires "Notification" messages
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        public void FireNotificationEvent(object source, EventArgs e)
        {
            MessageQueue.Invoke(NotificationEvents, source, e);
        }

        public void FireChatEvent(object source, EventArgs e)
        {
            MessageQueue.Invoke(ChatEvents, source, e);
        }

        public void FireRealmEvent(object source, EventArgs e)
        {
            MessageQueue.Invoke(RealmEvents, source, e);
        }

        public void Dispose()
        {
            // The events are nulled first, so any Fire call made after disposal hands
            // MessageQueue.Invoke a null delegate.
            NetworkEvents = null;
            NotificationEvents = null;
            ChatEvents = null;
            RealmEvents = null;

            foreach (INetworkEventPacketHandler packetHandler in packetHandlers)
            {
                packetHandler.Dispose();
            }

            var tcp = gameManager.GetNetworkHandler().tcpHandler;

            tcp.PacketHandler.GetPacketFilter(TcpPacketType.MoldPacket).PacketReceived -= OnPacketReceived;
            //Unregister tcp delegate
            tcp.Connection.DisconnectedEvent -= OnDisconnectedEvent;
        }

        /// <summary>
        /// Public so that callers can reset all handlers without a disconnect; it runs the same
        /// loop as the disconnect path.
        /// </summary>
        public void Reset()
        {
            foreach (INetworkEventPacketHandler packetHandler in packetHandlers)
            {
                packetHandler.Reset();
            }
        }
    }
}
