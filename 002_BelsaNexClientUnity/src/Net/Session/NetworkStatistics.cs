/*
 * Subscribes in the constructor to one NetworkHandler's disconnect, desync, timeout, send and
 * receive events and keeps counters and response timings until Dispose removes the same handlers.
 * Each send stamps the current UTC time under its request id in sentRequests. The receive event
 * for that id removes the stamp, and an answered command becomes a NetworkResponseRecord that
 * feeds the running total, the answer count and the fastest and slowest records. A command whose
 * receive event comes without an answer is kept in failedCommands, so its next send counts as a
 * retry.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Event;

namespace BelsaNex.ClientUnity.Net.Session
{
    /// <summary>
    /// Counts a session's disconnects, desyncs, command retries and timeouts, and times each
    /// command from its send to its answer. A command sent again after it failed counts as a retry.
    /// </summary>
    public class NetworkStatistics : IDisposable
    {
        private readonly NetworkHandler networkHandler;
        /// <summary>
        /// Send time per request id; an entry lives from the send event to the receive event for
        /// that id, and a second send with the same id replaces the earlier time.
        /// </summary>
        private readonly Dictionary<int, DateTime> sentRequests = new Dictionary<int, DateTime>();
        /// <summary>
        /// Commands whose last receive event came without an answer; the set matches a retry by
        /// NetCommand's equality.
        /// </summary>
        private readonly HashSet<NetCommand> failedCommands = new HashSet<NetCommand>();

        private int disconnects;
        private int desyncs;
        private int commandRetries;
        private int timeouts;
        /// <summary>
        /// Sum of all timed answers in milliseconds; answers of 40 and 100 ms give 140, and 140 / 2
        /// = 70 is the average.
        /// </summary>
        private long totalResponseTime;
        private int responses;
        private NetworkResponseRecord fastestResponse;
        private NetworkResponseRecord slowestResponse;

        /// <summary>
        /// Until Dispose is called the handler's events keep a reference to this object and keep
        /// updating it.
        /// </summary>
        public NetworkStatistics(NetworkHandler networkHandler)
        {
            this.networkHandler = networkHandler;
            networkHandler.tcpHandler.Connection.DisconnectedEvent += OnDisconnected;
            networkHandler.DesyncEvent += OnDesync;
            networkHandler.commandHandler.CommandTimeoutEvent += OnCommandTimeout;
            networkHandler.commandHandler.SendRequestEvent += OnRequestSent;
            networkHandler.commandHandler.ReceiveRequestEvent += OnRequestReceived;
        }

        public int GetDisconnects()
        {
            return disconnects;
        }

        public int GetDesyncs()
        {
            return desyncs;
        }

        public int GetCommandRetries()
        {
            return commandRetries;
        }

        public int GetTimeouts()
        {
            return timeouts;
        }

        /// <summary>
        /// Null until a command was answered.
        /// </summary>
        public NetworkResponseRecord GetFastestResponseRequest()
        {
            return fastestResponse;
        }

        public NetworkResponseRecord GetSlowestResponseRequest()
        {
            return slowestResponse;
        }

        /// <summary>
        /// In milliseconds; 0 until a command was answered.
        /// </summary>
        public long GetAverageResponseTime()
        {
            // Integer division truncates: three answers totalling 100 ms give an average of 33.
            return responses > 0 ? totalResponseTime / responses : 0;
        }

        private void OnDisconnected(object sender, EventArgs e)
        {
            disconnects++;
        }

        private void OnDesync(object sender, EventArgs e)
        {
            desyncs++;
        }

        private void OnCommandTimeout(object sender, EventArgs e)
        {
            timeouts++;
        }

        private void OnRequestSent(object sender, EventArgs e)
        {
            var request = sender as NetCommandRequest;
            if (request == null)
            {
                return;
            }

            // The indexer is used rather than Add, so a repeated id replaces its time instead of
            // throwing.
            sentRequests[request.RequestId] = DateTime.UtcNow;
            // Remove returns true only when the command was in the set, so one failure counts at
            // most one retry and the send clears that failure.
            if (request.NetCommand != null && failedCommands.Remove(request.NetCommand))
            {
                commandRetries++;
            }
        }

        /// <summary>
        /// Raised for answers and failures alike; only an answered command is timed.
        /// </summary>
        private void OnRequestReceived(object sender, EventArgs e)
        {
            var request = sender as NetCommandRequest;
            if (request == null)
            {
                return;
            }

            DateTime sentTime;
            // The stamp is taken and removed before the null-command check, so every received
            // request drops its entry and sentRequests does not keep it.
            bool sent = sentRequests.TryGetValue(request.RequestId, out sentTime);
            sentRequests.Remove(request.RequestId);
            NetCommand command = request.NetCommand;
            if (command == null)
            {
                return;
            }

            // A receive without an answer marks the command failed, so its next send counts as a
            // retry.
            if (!command.IsResponseReceived)
            {
                failedCommands.Add(command);
                return;
            }

            // An answered command leaves the failed set, so a later send of it is not a retry.
            failedCommands.Remove(command);
            // A request sent before this object subscribed has no stamp, so it has no start time
            // and is not timed.
            if (!sent)
            {
                return;
            }

            // The elapsed time is cut to whole milliseconds: 12.7 ms is recorded as 12.
            var record = new NetworkResponseRecord((long)(DateTime.UtcNow - sentTime).TotalMilliseconds, command.Command);
            totalResponseTime += record.responseTime;
            responses++;
            // Strict comparisons keep the earlier record on ties: two answers of 50 ms leave the
            // first as both fastest and slowest.
            if (fastestResponse == null || record.responseTime < fastestResponse.responseTime)
            {
                fastestResponse = record;
            }
            if (slowestResponse == null || record.responseTime > slowestResponse.responseTime)
            {
                slowestResponse = record;
            }
        }

        public void Dispose()
        {
            networkHandler.tcpHandler.Connection.DisconnectedEvent -= OnDisconnected;
            networkHandler.DesyncEvent -= OnDesync;
            networkHandler.commandHandler.CommandTimeoutEvent -= OnCommandTimeout;
            networkHandler.commandHandler.SendRequestEvent -= OnRequestSent;
            networkHandler.commandHandler.ReceiveRequestEvent -= OnRequestReceived;
        }
    }
}
