/*
 * Sends NetCommandRequests over HTTP or TCP and turns the server's JSON reply into success or
 * failure on the request. Both concrete handlers share HandleRequestResponse in the base class,
 * which asks the network handler's JSON response handler to parse the reply. The HTTP handler
 * carries one request at a time and matches its reply by keeping that request in a field; the TCP
 * handler sends without limit and matches replies by their data.request_id through the command
 * handler's request queue. Destroy only raises a flag that makes later sends return false and
 * later replies get ignored.
 */
using System;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net.Http;
using BelsaNex.ClientFramework.Net.Http.Common;
using BelsaNex.ClientFramework.Net.Response;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Tcp;
using BelsaNex.ClientFramework.Net.Tcp.Filter;
using BelsaNex.ClientFramework.Net.Tcp.Packet;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Threading.Messaging;
using LitJson;

namespace BelsaNex.ClientFramework.Net.Command.Protocol {

public abstract class BaseCommandProtocolHandler : ICommandProtocolHandler {

    public bool IsDestroyed { get { return destroyed; } }
    private bool destroyed = false;

    protected NetworkHandler networkHandler;

    public BaseCommandProtocolHandler(NetworkHandler networkHandler) {
        this.networkHandler = networkHandler;
    }

    public abstract bool IsBusy();
    public abstract bool Send(NetCommandRequest request);
    public abstract NetCommandProtocol GetProtocol();

    public virtual void Destroy() {
        if (IsDestroyed) return;
        destroyed = true;
    }

    /// <summary>
    /// A null parsed response fails the request; success stores the raw JSON before signalling. On
    /// failure the error code is always stored, and the request is also marked desynced when
    /// ErrorUtils calls the error a desync, or when it is Error.Sync and the command does not mark
    /// such errors as recoverable.
    /// </summary>
    protected virtual void HandleRequestResponse(NetCommandRequest request, JsonData jsonData) {
        JsonResponse jsonResponse = networkHandler.jsonResponseHandler.HandleResponse(jsonData);
        if (jsonResponse == null) {
            request.RequestFailed();
        } else if (jsonResponse.success) {
            request.JsonData = jsonData;
            request.RequestSucceeded();
        } else {

            if (ErrorUtils.IsDesyncError(jsonResponse.error)) {
                request.IsDesynced = true;
                request.DesyncMessage = jsonResponse.errorMessage;

            } else if (jsonResponse.error == Common.Error.Sync) {

                if (!request.NetCommand.RecoverableSyncError) {
                    FrameworkLogger.Warning("Encountered a desync SYNC error for command: " + request.NetCommand.Command);
                    request.IsDesynced = true;
                    request.DesyncMessage = jsonResponse.errorMessage;
                }
            }

            request.Error = jsonResponse.error;
            request.RequestFailed();
        }
    }
}

public class HttpCommandProtocolHandler : BaseCommandProtocolHandler {

    private HttpRequestData httpRequest;
    private NetCommandRequest commandRequest;

    public HttpCommandProtocolHandler(NetworkHandler networkHandler) : base(networkHandler) {

    }

    public override NetCommandProtocol GetProtocol() {
        return NetCommandProtocol.Http;
    }

    /// <summary>
    /// Busy from Send until the response arrives, since one field holds the in-flight request.
    /// </summary>
    public override bool IsBusy() {
        return httpRequest != null;
    }

    public override bool Send(NetCommandRequest commandRequest) {

        if (IsDestroyed || IsBusy()) return false;
        this.commandRequest = commandRequest;

        IGameInformationProvider gameInformationProvider = networkHandler.GetGameInformationProvider();
        if (gameInformationProvider == null) return false;

        IServerEnvironment serverEnvironment = gameInformationProvider.GetServerEnvironment();
        // The parameter string goes both into the query after '?' and, as bytes, into the request
        // body.
        httpRequest = new HttpRequestData(
            serverEnvironment.GetNetworkDestination() + commandRequest.GetHttpCommand() + "?" + commandRequest.GetHttpCommandParams(gameInformationProvider), 
            FileUtils.GetBytes(commandRequest.GetHttpCommandParams(gameInformationProvider))
        );
        httpRequest.ResponseEvent += HttpResponseReceived;

        if (networkHandler.httpHandler != null) {
            networkHandler.httpHandler.QueueHttpRequest(httpRequest);
            return true;
        }

        return false;
    }

    private void HttpResponseReceived(object sender, EventArgs e) {

        // Cleared before the destroyed check so the handler is free again either way.
        httpRequest = null;

        if (IsDestroyed) return;

        string responseText = HttpEventArgs.GetText(e);
        FrameworkLogger.Debug("Http Response Received: " + responseText);

        // A missing body, or text that does not parse as JSON, counts as a desync rather than an
        // ordinary error.
        if (responseText == null) {
            commandRequest.IsDesynced = true;
            commandRequest.RequestFailed();
        } else {

            JsonData json = JsonUtils.ConvertToJsonData(responseText);
            if (json == null) {
                commandRequest.IsDesynced = true;
                commandRequest.RequestFailed();
                return;
            }

            HandleRequestResponse(commandRequest, json);
        }
    }
}

public class TcpCommandProtocolHandler : BaseCommandProtocolHandler {

    private static readonly JsonPath requestIdPath = new JsonPath("data", "request_id");

    public TcpCommandProtocolHandler(NetworkHandler networkHandler) : base(networkHandler) {

        // Subscribes once, at construction, to the JSON packet filter, so every incoming JSON
        // packet reaches OnPacketReceived; the tcp handler must exist by then.
        ITcpPacketFilter packetFilter = networkHandler.tcpHandler.PacketHandler.GetPacketFilter(TcpPacketType.Json);
        packetFilter.PacketReceived += OnPacketReceived;

    }

    public override NetCommandProtocol GetProtocol() {
        return NetCommandProtocol.Tcp;
    }

    public override bool IsBusy() {
        // Never busy: any number of TCP requests can be in flight, matched later by request id.
        return false;
    }

    public override bool Send(NetCommandRequest request) {
        if (IsDestroyed) return false;

        TcpHandler tcpHandler = networkHandler.tcpHandler;

        TcpSendPacket tcpPacket = new TcpSendPacket(request.GetTcpCommandCall());
        // A packet that fails to send fails the request at once.
        tcpPacket.OnPacketFailedToSend += request.RequestFailed;

        TcpPacketWriter writer = tcpHandler.PacketWriter;
        // Only this request's own packet marks it sent, on the main thread as the writer's event is.
        tcpPacket.OnPacketSent += () => MessageQueue.Invoke(request.PacketSent, writer, new TcpPacketEventArgs(tcpPacket));

        tcpHandler.PacketWriter.Add(tcpPacket);
        return true;
    }

    private void OnPacketReceived(object sender, EventArgs e) {

        if (IsDestroyed) return;

        JsonEventArgs eventArgs = e as JsonEventArgs;
        if (eventArgs == null) return;

        JsonData json = eventArgs.json;

        JsonData requestIdValue = requestIdPath.Get(json);
        // Packets without an integer data.request_id, or whose id finds no request in the command
        // handler's queue, are not command replies and are ignored.
        if (requestIdValue == null || !requestIdValue.IsInt) {
            return;
        }

        int requestId = (int) requestIdValue;
        NetCommandProcessQueue commandQueue = networkHandler.commandHandler.GetRequestQueue();
        NetCommandRequest commandRequest = commandQueue.GetByRequestId(requestId);
        if (commandRequest == null) {
            return;
        }

        HandleRequestResponse(commandRequest, json);
    }
}

}
