/*
 * Wraps one NetCommand under a numeric request id, renders it for transport and relays the
 * transport's outcome back to listeners and to the command. The TCP call line and the HTTP post
 * body are each built on first request and cached, so later changes to the command's params are
 * not reflected. PacketSent, RequestFailed and RequestSucceeded raise their events before
 * notifying the command, and each returns immediately once the request is disposed.
 * RequestSucceeded disposes the request itself, so any callback arriving after a success is
 * ignored.
 */
using System;
using System.IO.Compression;
using System.Text;
using BelsaNex.ClientFramework.Net.Command.Protocol;
using BelsaNex.ClientFramework.Net.Common;
using LitJson;

namespace BelsaNex.ClientFramework.Net.Command {
    public class NetCommandRequest : IDisposable {
        private readonly int requestId;
        private NetCommand command;
        private bool disposed = false;
        private bool sent = false;
        private string cachedCommandTcp;
        private string cachedParamsHttp;

        public event NetRequestEvent OnRequestSent;
        public event NetRequestEvent OnRequestFailed;
        public event NetRequestEvent OnRequestReceived;

        public NetCommand NetCommand {
            get {
                return command;
            }
        }
        public int RequestId {
            get {
                return requestId;
            }
        }
        public bool IsDisposed {
            get {
                return disposed;
            }
        }
        public bool IsSent {
            get {
                return sent;
            }
        }

        public JsonData JsonData { get; set; }
        public bool IsDesynced { get; set; }
        public Net.Common.Error Error { get; set; }
        public string DesyncMessage { get; set; }

        public NetCommandRequest(int requestId, NetCommand command) {
            this.requestId = requestId;
            this.command = command;
        }
        ~NetCommandRequest() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only sets the flag; nothing is released, so repeated calls are harmless, and the flag is
        /// what silences the three outcome callbacks.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposed)
                return;

            disposed = true;
        }

        /// <summary>
        /// With requestId 7, Command "login" and Params "a=1" the result is "call 7 login?a=1";
        /// with null or empty params the "?" is omitted, giving "call 7 login".
        /// </summary>
        public string GetTcpCommandCall() {
            if (cachedCommandTcp == null) {
                StringBuilder sb = new StringBuilder();
                sb.Append("call ");
                sb.Append(requestId);
                sb.Append(" ");
                sb.Append(command.Command);

                string commandParams = command.Params;
                if (!string.IsNullOrEmpty(commandParams)) {
                    sb.Append("?");
                    sb.Append(commandParams);
                }

                cachedCommandTcp = sb.ToString();
            }

            return cachedCommandTcp;
        }

        public string GetHttpCommand() {
            return command.Command;
        }

        public string GetApiCommand() {
            return command.Command;
        }

        /// <summary>
        /// The provider is only read on the first call; later calls return the cached string even
        /// if a different provider is passed. The hwid and key pairs are added before the command's
        /// own params.
        /// </summary>
        public string GetHttpCommandParams(IGameInformationProvider provider) {
            if (cachedParamsHttp == null) {
                HttpPostParamBuilder builder = new HttpPostParamBuilder();
                builder.AddParam("hwid", provider.GetDeviceUid());
                builder.AddParam("key", provider.GetLoginKey());

                builder.AddParams(command.Params);
                cachedParamsHttp = builder.ToString();
            }

            return cachedParamsHttp;
        }

        /// <summary>
        /// Has the EventHandler signature, so it can be subscribed directly to a sender's
        /// completion event.
        /// </summary>
        public void PacketSent(object source, EventArgs e) {
            if (IsDisposed)
                return;

            sent = true;

            if (OnRequestSent != null)
                OnRequestSent(this);
        }

        public void RequestFailed() {
            if (IsDisposed)
                return;

            if (OnRequestFailed != null)
                OnRequestFailed(this);

            if (command != null)
                command.OnFailure(this);
        }

        public void RequestSucceeded() {
            if (IsDisposed)
                return;

            if (OnRequestReceived != null)
                OnRequestReceived(this);

            if (command != null)
                command.OnResponse(this);

            // Disposing here makes later PacketSent, RequestFailed or RequestSucceeded calls
            // return early.
            Dispose();
        }
    }
}
