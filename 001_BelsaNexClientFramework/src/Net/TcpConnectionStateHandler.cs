using System;
using System.Threading;
using LitJson;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Http.Common;
using BelsaNex.ClientFramework.Net.Response;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Net.Tcp;
using BelsaNex.ClientFramework.Net.Tcp.Filter;
using BelsaNex.ClientFramework.Net.Tcp.Packet;
using BelsaNex.ClientFramework.Threading.Messaging;

namespace BelsaNex.ClientFramework.Net
{
	// <summary>
	// Handles the TCP connection state machine, and starts connections.
	// </summary>
	public class TcpConnectionStateHandler
	{
		
		/// <summary>
		/// Raised through MessageQueue with the new TcpConnectionState as the sender and no event
		/// arguments.
		/// </summary>
		public event EventHandler StateChangeEvent;
		/// <summary>
		/// Delay in milliseconds before a reconnect after a drop; the timer is one-shot.
		/// </summary>
		private const int connectionRetryDelay = 500;
		private readonly NetworkHandler networkHandler;
		private bool disposed;
		/// <summary>
		/// Volatile because it is read on the thread pool timer callback and written from other
		/// threads.
		/// </summary>
		private volatile bool restoreConnection = false;
		/// <summary>
		/// Non-null means a reconnect is pending; StartConnect and Connect back off while it
		/// exists. Guarded by timerLock.
		/// </summary>
		private Timer retryTimer;
		private readonly object timerLock = new object ();
		private TcpConnectionState state;
		
		// Account information.
		private bool authenticated;
		private string serverAddress;
		private int serverPort;
		private string loginCode;
		/// <summary>
		/// Set when a packet error occurs and consumed once, after the next successful login.
		/// </summary>
		private volatile bool forceHistoryClear = false;
		
		// <summary>
		// Initialises a new instance of the <see cref="TcpConnectionStateHandler"/> class.
		// </summary>
		/// <param name="handler">
		/// A <see cref="NetworkHandler"/> containing the parent instance
		/// of this TCP connection state handler.
		/// </param>
		public TcpConnectionStateHandler (NetworkHandler handler)
		{
			networkHandler = handler;
			state = TcpConnectionState.Disconnected;
			networkHandler.tcpHandler.Connection.ConnectedEvent += OnConnectedEvent;
			networkHandler.tcpHandler.Connection.DisconnectedEvent += OnDisconnectedEvent;
			networkHandler.tcpHandler.Connection.DeauthenticateEvent += OnDeauthenticateEvent;
			networkHandler.tcpHandler.PacketHandler.OnPacketError += OnTcpPacketError;
		}

		// <summary>
		// Gets a value indicating if the Tcp connection restore is enabled by
		// the connection state handler.
		// </summary>
		/// <returns>
		/// A <see cref="System.Boolean"/> containing false if the TCP connection has been
		/// forcefully terminated or true if the connection will be restored on disconnect.
		/// </returns>
		public bool IsEnabled ()
		{
			return restoreConnection;
		}

		// <summary>
		// Forcefully clears the history in the network handler's command handler on
		// the next reconnect.
		// </summary>
		public void ForceCallHistoryClear ()
		{
			FrameworkLogger.Debug ("Clearing history on reconnect...");
			forceHistoryClear = true;
		}
		
		// <summary>
		// Gets a value indicating whether or not the connection state handler
		// is in an authenticated state.
		// </summary>
		/// <returns>
		/// A <see cref="System.Boolean"/> containing false if it is not authenticated,
		/// or true if it is.
		/// </returns>
		public bool IsAuthenticated ()
		{
			return authenticated;
		}
		
		// <summary>
		// Sets the server and implies that this object is to be authenticated
		// until it is told to be deauthenticated.
		// </summary>
		/// <param name="address">
		/// A <see cref="System.String"/> containing the address to connect to.
		/// </param>
		/// <param name="port">
		/// A <see cref="System.Int32"/> containing the port to connect to.
		/// </param>
		/// <param name="loginCode">
		/// A <see cref="System.String"/> containing the login code.
		/// </param>
		public void Authenticate (string address, int port, string loginCode)
		{
			serverAddress = address;
			serverPort = port;
			this.loginCode = loginCode;
			authenticated = true;
		}
		
		// <summary>
		// Retractively removes the login details and server information.
		// </summary>
		public void DeAuthenticate ()
		{
			// Server address and port are kept; only the login code goes, so Login desyncs until
			// Auth supplies a new one.
			authenticated = false;
			loginCode = null;
		}
		
		// <summary>
		// Disables the TCP connection and stops automatic connection.
		// </summary>
		public void DisableTcp ()
		{
			// Cleared first so the disconnect raised below does not schedule a retry.
			restoreConnection = false;
			lock (timerLock) {
				if (retryTimer != null) {
					retryTimer.Dispose ();
					retryTimer = null;
				}
			}
			// Commands are disabled before the socket is closed.
			networkHandler.commandHandler.SetEnabled (false);
			networkHandler.tcpHandler.Connection.Disconnect (TcpDisconnectReason.ConnectionDisabled);
		}
		
		// <summary>
		// Enables the TCP connection and its commands, and allows
		// re-connection if it is disconnected.
		// </summary>
		public void EnableTcp ()
		{
			restoreConnection = true;
			networkHandler.commandHandler.SetEnabled (true);
		}
		
		// <summary>
		// Sets the state of the current connection state machine
		// and fires a connection state change event if the state
		// is different.
		// </summary>
		/// <param name="state">
		/// A <see cref="TcpConnectionState"/> containing the state to enter.
		/// </param>
		private void SetState (TcpConnectionState state)
		{
			// Only a real change raises the event; setting the same state twice is silent.
			bool changeEvent = (this.state != state);
			this.state = state;
			if (changeEvent) {
				MessageQueue.Invoke (StateChangeEvent, state);
			}
		}
		
		// <summary>
		// Starts the connection state pipeline.
		// </summary>
		public void StartConnect ()
		{
			// A pending retry owns the next attempt; RetryConnectCallback clears the timer before
			// calling here, so its own call passes.
			lock (timerLock) {
				if (retryTimer != null) {
					return;
				}
			}
			// Ready only warns and re-authenticates anyway; every other state except Disconnected
			// aborts.
			if (state == TcpConnectionState.Ready) {
				FrameworkLogger.Warning ("Connection is already ready");
			} else if (state != TcpConnectionState.Disconnected) {
				FrameworkLogger.Warning ("Connection was not disconnected");
				return;
			}
			Auth ();
		}
		
		// <summary>
		// Starts the HTTP authentication request.
		// </summary>
		private void Auth ()
		{
			if (disposed) {
				return;
			}
			// Entered before the request goes out, so AuthResponseReceived can ignore responses
			// that arrive in any other state.
			SetState (TcpConnectionState.Authenticating);
			HttpPostParamBuilder param = new HttpPostParamBuilder ();
			IGameInformationProvider provider = networkHandler.GetGameInformationProvider ();
			param.AddParam ("login_hwid", provider.GetDeviceUid ());
			param.AddParam ("login_key", provider.GetLoginKey ());
			param.AddParam ("device_agent", provider.GetUserAgent ());
			param.AddParam ("language", provider.GetUserLanguageCode ());
			param.AddParam ("platform", provider.GetPlatform ());
			HttpRequestData httpRequest = new HttpRequestData (provider.GetServerEnvironment ().GetNetworkDestination () + CommandInterface.Auth +
				"device", FileUtils.GetBytes (param.ToString ()));
			httpRequest.ResponseEvent += AuthResponseReceived;
			var handler = networkHandler.httpHandler;
			handler.QueueHttpRequest (httpRequest);
		}
		
		// <summary>
		// Receives the authentication HTTP response event and starts connecting if appropriate.
		// </summary>
		/// <param name="sender">
		/// A <see cref="System.Object"/> containing the sender of this event.
		/// </param>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/> containing the information associated with this event.
		/// </param>
		private void AuthResponseReceived (object sender, EventArgs e)
		{
			if (disposed) {
				return;
			}
			// The response event must carry HttpEventArgs; the direct cast throws otherwise.
			HttpEventArgs httpEvent = (HttpEventArgs)e;
			if (state != TcpConnectionState.Authenticating) {
				FrameworkLogger.Warning ("Not authenticating");
				return;
			}
			HttpResponse response = httpEvent.response;
			// Each failure below ends in ThrowDesync, which disables TCP, so no automatic retry
			// follows a failed auth.
			if (response == null || response.Result != NetworkResult.Success) {
				ThrowDesync (Error.ClientUnableToConnect);
				return;
			}
			string responseText = HttpEventArgs.GetText (e);
			JsonData json = JsonUtils.ConvertToJsonData (responseText);
			if (json == null) {
				ThrowDesync (Error.ClientUnableToConnect);
				return;
			}
			JsonResponse jsonResponse = networkHandler.jsonResponseHandler.HandleResponse (json);
			if (jsonResponse == null || !jsonResponse.success) {
				ThrowDesync (Error.ClientUnableToConnect);
				return;
			}
			JsonData data = json.Get ("data");
			string server = data.Get ("server").GetString (true);
			string logincode = data.Get ("login_code").GetString (true);
			if (server == null) {
				ThrowDesync (Error.ClientUnableToConnect);
				return;
			}
			if (logincode == null) {
				ThrowDesync (Error.ClientUnableToConnect);
				return;
			}
			// Splits at the last colon so a host part containing colons stays whole, e.g.
			// "a:b:7000" gives host "a:b" and port "7000".
			int pos = server.LastIndexOf (':');
			if (pos < 0) {
				ThrowDesync (Error.ClientUnableToConnect);
				return;
			}
			string serverIp = server.Substring (0, pos);
			string serverPort = server.Substring (pos + 1);
			int serverPortParsed = int.Parse (serverPort);
			// Stored before Connect, which reads serverAddress and serverPort.
			Authenticate (serverIp, serverPortParsed, logincode);
			Connect ();
		}
		
		// <summary>
		// Starts connecting the primary TCP connection.
		// </summary>
		private void Connect ()
		{
			if (disposed) {
				return;
			}
			// Reconnecting is enabled first, so a failed attempt's disconnect schedules a retry.
			EnableTcp ();
			lock (timerLock) {
				if (retryTimer != null) {
					return;
				}
			}
			// Only logged; the attempt still goes ahead if a server address is set.
			if (!authenticated) {
				FrameworkLogger.Error ("Called connect, but we are not authenticated! Need to call /auth/device/ first!");
			}
			if (serverAddress != null) {
				// Subscribed before connecting: the reader starts with the connection and may hand
				// on the version packet before ConnectedEvent is handled here. Removing before
				// adding keeps one registration across repeated connects.
				var packetFilter = networkHandler.tcpHandler.PacketHandler.GetPacketFilter (TcpPacketType.Json);
				packetFilter.PacketReceived -= OnVersionResponse;
				packetFilter.PacketReceived += OnVersionResponse;
				networkHandler.tcpHandler.Connection.Connect (serverAddress, serverPort);
			} else {
				FrameworkLogger.Error ("Server data not set.");
				ThrowDesync (Error.ClientUnableToConnect);
				return;
			}
			// Connection events arrive through MessageQueue, so they are handled at a later
			// dispatch, not inside the Connect call above.
			SetState (TcpConnectionState.Connecting);
		}
		
		// <summary>
		// Receives the TCP connected event; the server's version response, subscribed
		// to in Connect, follows it.
		// </summary>
		/// <param name="sender">
		/// A <see cref="System.Object"/> containing the sender of this event.
		/// </param>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/> containing the information associated with this event.
		/// </param>
		private void OnConnectedEvent (object sender, EventArgs e)
		{
			if (disposed) {
				return;
			}
			if (state != TcpConnectionState.Connecting)
				FrameworkLogger.Warning ("State is not Connecting, is " + state + " instead.");
			SetState (TcpConnectionState.Connected);
		}
		
		// <summary>
		// Receives the version response from the TCP connection and determines if the version
		// is correct before logging in.
		// </summary>
		/// <param name="sender">
		/// A <see cref="System.Object"/> containing the sender of this event.
		/// </param>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/> containing the information associated with this event.
		/// </param>
		private void OnVersionResponse (object sender, EventArgs e)
		{
			if (disposed) {
				return;
			}
			// Only a warning; the version check still runs.
			if (state != TcpConnectionState.Connected) {
				FrameworkLogger.Warning ("State is not Connected, is " + state + " instead.");
			}
			JsonEventArgs jsonEvent = e as JsonEventArgs;
			if (jsonEvent == null || jsonEvent.json == null) {
				networkHandler.tcpHandler.PacketHandler.GetPacketFilter (TcpPacketType.Json).PacketReceived -= OnVersionResponse;
				ThrowDesync (Error.FatalSyncError);
				return;
			}
			JsonData json = jsonEvent.json;
			string version = json.Get ("version").GetString (true);
			// A packet without "version" that reads as a command response (success or a known
			// error) still falls through to login; only one that is neither desyncs.
			if (version == null) {
				JsonResponse response = new JsonResponse (json);
				if (response.success || response.error != Error.Unknown) {
					FrameworkLogger.Warning ("Received command response as version response, ignoring...");
				} else {
					networkHandler.tcpHandler.PacketHandler.GetPacketFilter (TcpPacketType.Json).PacketReceived -= OnVersionResponse;
					FrameworkLogger.Warning ("Not a valid version response");
					ThrowDesync (Error.FatalSyncError);
					return;
				}
			}
			// Unsubscribed before Login so only the first accepted packet is treated as the
			// version response.
			networkHandler.tcpHandler.PacketHandler.GetPacketFilter (TcpPacketType.Json).PacketReceived -= OnVersionResponse;
			Login ();
		}
		
		// <summary>
		// Logs in using the TCP connection with the login code previously received from
		// the server.
		// </summary>
		private void Login ()
		{
			if (loginCode == null) {
				FrameworkLogger.Error ("Invalid login code");
				ThrowDesync (Error.FatalSyncError);
				return;
			}
			HttpPostParamBuilder param = new HttpPostParamBuilder ();
			param.AddParam ("login_code", loginCode);
			// Remove then add, so a retried Login leaves exactly one handler.
			networkHandler.tcpHandler.PacketHandler.GetPacketFilter (TcpPacketType.Json).PacketReceived -= OnLoginResponse;
			networkHandler.tcpHandler.PacketHandler.GetPacketFilter (TcpPacketType.Json).PacketReceived += OnLoginResponse;
			TcpPacket packet = new TcpPacket ("login " + param.ToString ());
			networkHandler.tcpHandler.PacketWriter.Add (packet);
			SetState (TcpConnectionState.LoginRequest);
		}
		
		// <summary>
		// Receives the login response from the TCP connection and determines if the login
		// was successful. If the login was not successful, it will cause a desync.
		// </summary>
		/// <param name="sender">
		/// A <see cref="System.Object"/> containing the sender of this event.
		/// </param>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/> containing the information associated with this event.
		/// </param>
		private void OnLoginResponse (object sender, EventArgs e)
		{
			if (disposed) {
				return;
			}
			if (state != TcpConnectionState.LoginRequest) {
				FrameworkLogger.Warning ("State is not LoginRequest, is " + state + " instead.");
			}
			// Each Login expects one response; the retry path subscribes again through Login.
			networkHandler.tcpHandler.PacketHandler.GetPacketFilter (TcpPacketType.Json).PacketReceived -= OnLoginResponse;
			JsonEventArgs jsonEvent = e as JsonEventArgs;
			if (jsonEvent == null || jsonEvent.json == null) {
				FrameworkLogger.Error ("Invalid login response");
				ThrowDesync (Error.FatalSyncError);
				return;
			}
			JsonData json = jsonEvent.json;
			JsonResponse response = networkHandler.jsonResponseHandler.HandleResponse (json);
			// ensure the response is a success
			if (response == null || !response.success) {
				// RetryRequest resends the login only while still connected; errors that
				// ErrorUtils classes as desync errors skip ThrowDesync here.
				if (response == null) {
					ThrowDesync (Error.FatalSyncError);
				} else if (response.error == Error.RetryRequest) {
					if (networkHandler.tcpHandler.Connection.IsConnected ())
						Login ();
					else
						FrameworkLogger.Warning ("Received a retry request, but no longer connected.");
				} else if (!ErrorUtils.IsDesyncError (response.error)) {
					ThrowDesync (response.error);
				}
				return;
			}
			// The login code is single-use; each reconnect goes through Auth for a fresh one.
			loginCode = null;
			SetState (TcpConnectionState.Ready);
			// History is reset before commands are enabled again.
			if (forceHistoryClear) {
				forceHistoryClear = false;
				networkHandler.commandHandler.ResetCallHistory ();
			}
			networkHandler.commandHandler.SetEnabled (true);
			networkHandler.commandHandler.CancelRequests ();
			networkHandler.commandHandler.Ready ();
		}
		
		// <summary>
		// Receives the TCP disconnected event, starts the reconnection timer and
		// updates the connection state handler state.
		// </summary>
		/// <param name="sender">
		/// A <see cref="System.Object"/> containing the sender of this event.
		/// </param>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/> containing the information associated with this event.
		/// </param>
		private void OnDisconnectedEvent (object sender, EventArgs e)
		{
			if (disposed) {
				return;
			}
			// Drops handshake handlers from an unfinished attempt so they cannot consume packets
			// on the next connection.
			ITcpPacketFilter filter = networkHandler.tcpHandler.PacketHandler.GetPacketFilter (TcpPacketType.Json);
			filter.PacketReceived -= OnVersionResponse;
			filter.PacketReceived -= OnLoginResponse;
			SetState (TcpConnectionState.Disconnected);
			// Only one retry timer exists at a time; a second disconnect before it fires does not
			// add another.
			if (restoreConnection) {
				lock (timerLock) {
					if (retryTimer == null) {
						retryTimer = new Timer (RetryConnectCallback, null, connectionRetryDelay, Timeout.Infinite);
					}
				}
			}
		}
		
		// <summary>
		// Callback method after a packet received an error and will corrupt all data over TCP if it
		// is not disconnected.
		// </summary>
		/// <param name="sender">
		/// A <see cref="System.Object"/> containing the sender of this event.
		/// </param>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/> containing the information associated with this event.
		/// </param>
		private void OnTcpPacketError (object sender, EventArgs e)
		{
			// This only flags a history reset; TcpHandler handles the same error by disconnecting.
			ForceCallHistoryClear ();
		}
		
		// <summary>
		// Throws a server desync and causes a disconnection to the server.
		// </summary>
		/// <param name="error">
		/// A <see cref="Error"/> containing the error type.
		/// </param>
		private void ThrowDesync (Error error)
		{
			// Goes through NetworkHandler, which disables TCP and stops any retry before
			// reporting.
			networkHandler.ThrowDesync (error);
		}
		
		// <summary>
		// Receives the TCP deauthenticate event and invalidates the login key.
		// </summary>
		/// <param name="sender">
		/// A <see cref="System.Object"/> containing the sender of this event.
		/// </param>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/> containing the information associated with this event.
		/// </param>
		private void OnDeauthenticateEvent (object sender, EventArgs e)
		{
			DeAuthenticate ();
		}
		
		// <summary>
		// Thread pool callback method for the connection retry timer.
		// 
		// Restarts connecting if this TCP connection state handler object has not been disposed of.
		// </summary>
		/// <param name="state">
		/// A <see cref="System.Object"/> containing the timer state.
		/// </param>
		private void RetryConnectCallback (Object state)
		{
			// Runs on a thread pool thread. The timer is cleared first so the pending-retry check
			// in StartConnect passes.
			lock (timerLock) {
				if (retryTimer != null) {
					retryTimer.Dispose ();
					retryTimer = null;
				}
			}
			// Re-checked because TCP may have been disabled, or a connection started, during the
			// delay.
			if (!disposed && restoreConnection && this.state == TcpConnectionState.Disconnected) {
				StartConnect ();
			}
		}

		// <summary>
		// Gets the current state machine state.
		// </summary>
		/// <returns>
		/// A <see cref="TcpConnectionState"/> containing the state of the TCP connection state machine.
		/// </returns>
		public TcpConnectionState GetConnectionState ()
		{
			return state;
		}

		// <summary>
		// Disposable method implementation for this, routes through to overload
		// of this method.
		// </summary>
		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}
		
		// <seealso cref="Dispose"/>
		// <summary>
		// Disposable method implementation for this.
		// </summary>
		/// <param name="disposing">
		/// A <see cref="System.Boolean"/> containing a value indicating if we are
		/// disposing of this class manually; this allows unmanaged resources to be
		/// freed along with this class.
		/// </param>
		protected virtual void Dispose (bool disposing)
		{
			if (disposed) {
				return;
			}
			if (disposing) {
				// Only the connected and disconnected handlers are removed here.
				networkHandler.tcpHandler.Connection.ConnectedEvent -= OnConnectedEvent;
				networkHandler.tcpHandler.Connection.DisconnectedEvent -= OnDisconnectedEvent;
			}
			if (retryTimer != null) {
				retryTimer.Dispose ();
				retryTimer = null;
			}
			disposed = true;
		}
		
		// Finaliser for this instance. Primes for disposal.
		~TcpConnectionStateHandler ()
		{
			Dispose (false);
		}
		
	}

}
