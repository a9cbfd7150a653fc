/*
 * Builds a one-line JSON snapshot of the connection, the command queues, the packet reader's
 * buffers and the session statistics, and sends it to the server as a text TCP packet of the form
 * "state <json>". Attach subscribes to command-packet text and to command timeouts, and Detach
 * removes both, so the two calls belong in pairs. Any command text starting with "state" triggers
 * a report. A command timeout triggers one only when the session's server config enables
 * auto_state_logging in the client section. If building the JSON throws, the exception is logged
 * and the packet is still sent with nothing after "state ".
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Net.Tcp.Packet;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Net.Session;
using BelsaNex.ClientUnity.UI;
using LitJson;

namespace BelsaNex.ClientUnity.Net
{
    public class NetworkStateReporter
    {
        private readonly IGameManager gameManager;

        public NetworkStateReporter(IGameManager gameManager)
        {
            this.gameManager = gameManager;
        }

        public void Attach()
        {
            var nh = gameManager.GetNetworkHandler();
            nh.tcpHandler.PacketHandler.GetPacketFilter(TcpPacketType.CommandPacket).PacketReceived += OnTextPacketReceived;
            nh.commandHandler.CommandTimeoutEvent += OnCommandTimeoutEvent;
        }

        public void Detach()
        {
            var nh = gameManager.GetNetworkHandler();
            nh.tcpHandler.PacketHandler.GetPacketFilter(TcpPacketType.CommandPacket).PacketReceived -= OnTextPacketReceived;
            nh.commandHandler.CommandTimeoutEvent -= OnCommandTimeoutEvent;
        }

        private void OnCommandTimeoutEvent(object sender, EventArgs e)
        {
            // The sender is cast, not tested: a sender of another type throws
            // InvalidCastException, while a null sender only skips the log line and still reaches
            // the report check.
            var request = (NetCommandRequest)sender;
            if (request != null)
            {
                FrameworkLogger.Error("Command timed out: " + request.GetApiCommand() );
            }

            // Send a network state report only if enabled via config flag. We can not enable this by
            // default, since the size of the network report can lead to exceeding the tcp packet buffer
            // size of the server. 
            if (EnableAutoStateLogging())
            {
                SendNetworkReport();
            }
        }

        /// <summary>
        /// Server has requested a state report
        /// </summary>
        private void OnTextPacketReceived(object sender, EventArgs e)
        {
            var textEvent = (TextEventArgs)e;

            // Any command text starting with "state", such as "state" or "state now", triggers a
            // report; all other texts are ignored here.
            if (textEvent.text.StartsWith("state"))
            {
                SendNetworkReport();
            }
        }

        /**
            * Sends a packet to the server containing the current connection state.
            * 
            * Usually this method should be only called if someone explicitly requested state information
            * from the server, or if automatic state logging is enabled.
            */
        public void SendNetworkReport()
        {
            // Starts empty, so a failed GetNetworkState still sends a bare "state " packet instead
            // of nothing.
            string state = "";
            try
            {
                state = GetNetworkState();
            }
            catch (Exception e)
            {
                FrameworkLogger.Exception(e);
            }

            // Uses the same "state" keyword the server sends in its request, followed by a space
            // and the JSON.
            gameManager.GetNetworkHandler().tcpHandler.PacketWriter.Add(new TcpPacket("state " + state));
        }

        private string GetNetworkState()
        {
            var sb = new StringBuilder();
            var writer = new JsonWriter(sb);
            // With pretty printing off, the whole object is written on one line with no
            // indentation.
            writer.PrettyPrint = false;
            writer.WriteObjectStart();

            var nh = gameManager.GetNetworkHandler();
            var info = gameManager.GetGameInformationProvider();
            
            writer.WritePropertyName("platform");
            writer.Write(info.GetPlatform());
            
            writer.WritePropertyName("connected");
            writer.Write(nh.tcpHandler.Connection.IsConnected());
            writer.WritePropertyName("connection_state");
            writer.Write(nh.connectionHandler.GetConnectionState().ToString());

            writer.WritePropertyName("commands_enabled");
            writer.Write(nh.commandHandler.IsEnabled());
            // commands_request_count holds the requests currently being processed;
            // commands_queued_count holds the commands still waiting in the command queue.
            var requestQueue = nh.commandHandler.GetRequestQueue();
            writer.WritePropertyName("commands_request_count");
            writer.Write(requestQueue.NumRequestsProcessing());
            var commandQueue = nh.commandHandler.GetCommandQueue();
            writer.WritePropertyName("commands_queued_count");
            writer.Write(commandQueue.Count());

            writer.WritePropertyName("read_buffer_length");
            var len = nh.tcpHandler.PacketReader.GetBufferLength();
            writer.Write(len);
            writer.WritePropertyName("gzip_enabled");
            writer.Write(nh.tcpHandler.PacketReader.IsGZipEnabled());
            // The three reader diagnostics are written only while the read buffer holds data; with
            // a length of 0 the buffer section ends at gzip_enabled.
            if (len > 0)
            {
                writer.WritePropertyName("previously_discarded_buffers");
                writer.Write(nh.tcpHandler.PacketReader.GetPreviouslyDiscardedBuffers());
                writer.WritePropertyName("invalid_buffers");
                writer.Write(nh.tcpHandler.PacketReader.GetInvalidBufferCount());
                writer.WritePropertyName("read_buffer_actual_length");
                writer.Write(nh.tcpHandler.PacketReader.GetMemoryStreamLength());
            }

            // Without a session, only loading_state is written, as JSON null. With a session, a
            // missing loading manager is reported as the string "not loading".
            var session = gameManager.GetGameSession();
            if (session != null)
            {
                writer.WritePropertyName("loading_state");
                writer.Write(session.GetLoadingManager() != null ? session.GetLoadingManager().GetCurrentState().ToString() : "not loading");

                writer.WritePropertyName("loaded_player");
                writer.Write(session.GetPlayer() != null);

                var networkStatistics = session.GetNetworkStatistics();
                if (networkStatistics != null)
                {
                    writer.WritePropertyName("disconnects");
                    writer.Write(networkStatistics.GetDisconnects());
                    writer.WritePropertyName("desyncs");
                    writer.Write(networkStatistics.GetDesyncs());
                    writer.WritePropertyName("retries");
                    writer.Write(networkStatistics.GetCommandRetries());
                    writer.WritePropertyName("timeouts");
                    writer.Write(networkStatistics.GetTimeouts());
                                        
                    var fastestResponse = networkStatistics.GetFastestResponseRequest();
                    var slowestResponse = networkStatistics.GetSlowestResponseRequest();
                    // The fastest and slowest entries are each optional. Statistics with no
                    // recorded response yet leave out all four response fields, but
                    // avg_response_time is still written.
                    if (fastestResponse != null)
                    {
                        writer.WritePropertyName("lowest_response_time");
                        writer.Write(fastestResponse.responseTime);
                        writer.WritePropertyName("lowest_response_command");
                        writer.Write(fastestResponse.responseCommand);
                    }
                    if (slowestResponse != null)
                    {
                        writer.WritePropertyName("highest_response_time");
                        writer.Write(slowestResponse.responseTime);
                        writer.WritePropertyName("highest_response_command");
                        writer.Write(slowestResponse.responseCommand);
                    }

                    writer.WritePropertyName("avg_response_time");
                    writer.Write(networkStatistics.GetAverageResponseTime());
                }
            }
            else
            {
                writer.WritePropertyName("loading_state");
                writer.Write(null);
            }

            writer.WriteObjectEnd();

            return sb.ToString();

        }

        private string StripLineBreaks(string text)
        {
            // Each \n and each \r becomes "?", so "a\r\nb" turns into "a??b".
            text = text.Replace("\n", "?");
            text = text.Replace("\r", "?");
            return text;
        }

        /// <summary>
        /// Both lists are concatenated, then sorted by receivedTime. List.Sort is not stable, so
        /// entries with equal times can end up in either order.
        /// </summary>
        private List<MessageHistoryEntry> MergePacketList(List<MessageHistoryEntry> packetsReceived, List<MessageHistoryEntry> packetsSent)
        {
            var mergedEntries = new List<MessageHistoryEntry>(packetsReceived.Count + packetsSent.Count);
            mergedEntries.AddRange(packetsReceived);
            mergedEntries.AddRange(packetsSent);
            mergedEntries.Sort(SortByTime);
            return mergedEntries;
        }

        private int SortByTime(MessageHistoryEntry a, MessageHistoryEntry b)
        {
            return a.receivedTime.CompareTo(b.receivedTime);
        }

        private List<MessageHistoryEntry> GetLastEntries(List<MessageHistoryEntry> entries, int count)
        {
            var returnList = new List<MessageHistoryEntry>();

            var index = 0;
            // Walks backwards from the last entry, so time-sorted input comes out newest first;
            // for example, five entries with count 3 yield the entries at indices 4, 3 and 2.
            for (var i = entries.Count - 1; i >= 0; i--)
            {
                returnList.Add(entries[i]);
                index++;
                if (index >= count)
                    break;
            }

            return returnList;
        }


        /// <summary>
        /// Determines whether the client should send an automatic state report to the server when
        /// a command times out. The method checks whether a game session exists, and if the
        /// server configuration explicitly enables this feature.
        /// </summary>
        /// <returns></returns>
        public bool EnableAutoStateLogging()
        {
            // Reads the session through the static GameManager.Instance, not the injected
            // gameManager field. A missing session, a missing config or an absent flag all give
            // false.
            var session = GameManager.Instance.GetGameSession();
            ServerConfig serverConfig = null;
            if (session != null)
            {
                serverConfig = session.GetServerConfig();
            }

            if (serverConfig == null)
                return false;

            return serverConfig.GetBoolean(ServerConfig.ClientSection, "auto_state_logging", false);
        }
    }
}
