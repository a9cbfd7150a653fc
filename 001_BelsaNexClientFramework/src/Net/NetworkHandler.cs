using System;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Http;
using BelsaNex.ClientFramework.Net.Response;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Net.Tcp;
using BelsaNex.ClientFramework.Net.Tcp.Filter;
using BelsaNex.ClientFramework.Net.Tcp.Packet;
using BelsaNex.ClientFramework.Threading.Messaging;

namespace BelsaNex.ClientFramework.Net
{
	// <summary>
	// Handles all network interactions.
	// </summary>
	public class NetworkHandler : IDisposable
	{

		/// <summary>
		/// All three are raised through MessageQueue.Invoke, so subscribers run when the queue is
		/// dispatched, not where the event is raised.
		/// </summary>
		public event EventHandler DesyncEvent;
		public event EventHandler ServerKickEvent;
		public event EventHandler ServerShutdownEvent;
		public static readonly int NetworkTimeout = 10000;
		public static readonly int CommandHttpTimeout = 30000;
		
		public readonly TcpHandler tcpHandler;
		public readonly TcpConnectionStateHandler connectionHandler;
		public readonly NetCommandHandler commandHandler;
		/// <summary>
		/// Must be set through SetHttpHandler before StartConnect, since the auth step queues its
		/// request here without a null check.
		/// </summary>
		public Http.IHttpHandler httpHandler = null;
		public readonly JsonResponseHandler jsonResponseHandler;
		private bool disposed;
		/// <summary>
		/// Must be set before StartConnect; the auth step reads every login parameter from it
		/// without a null check.
		/// </summary>
		private IGameInformationProvider provider;

		// <summary>
		// Initialises a new instance of the <see cref="NetworkHandler"/> class.
		// </summary>
		public NetworkHandler ()
		{
			// tcpHandler is built first because the TcpConnectionStateHandler constructor
			// subscribes to its connection and packet handler events.
			tcpHandler = new TcpHandler ();
			jsonResponseHandler = new JsonResponseHandler ();
			// JSON responses can report a desync, which drops TCP, or a deauthentication, which
			// discards the stored login code.
			jsonResponseHandler.OnDesyncDelegate += OnDesyncDelegate;
			jsonResponseHandler.OnDeauthenticateDelegate += Deauthenticate;
			commandHandler = new NetCommandHandler (this);
			connectionHandler = new TcpConnectionStateHandler (this);
		}
		
		// <summary>
		// Gets the TCP connection state handler instance.
		// </summary>
		/// <returns>
		/// A <see cref="TcpConnectionStateHandler"/> containing the TCP connection state handler instance.
		/// </returns>
		public TcpConnectionStateHandler GetConnectionStateHandler ()
		{
			return connectionHandler;
		}
		
		// <summary>
		// Sets the <see cref="IGameInformationProvider"/> to specify necessary game information to be 
		// sent over the TCP socket.
		// </summary>
		/// <param name="provider">
		/// A <see cref="IGameInformationProvider"/> implementation containing the provider of information
		/// specific to this game or framework specialisation.
		/// </param>
		public void SetGameInformationProvider (IGameInformationProvider provider)
		{
			this.provider = provider;
		}
		
		// <summary>
		// Gets the <see cref="IGameInformationProvider"/> which specifies necessary game information to be 
		// sent over the TCP socket.
		// </summary>
		/// <returns>
		/// A <see cref="IGameInformationProvider"/> implementation containing the provider of information
		/// specific to this game or framework specialisation.
		/// </returns>
		public IGameInformationProvider GetGameInformationProvider ()
		{
			return provider;
		}
		
		// <summary>
		// Trigger a deauthentication of network connections and destroys stored
		// login codes.
		// </summary>
		private void Deauthenticate ()
		{
			connectionHandler.DeAuthenticate ();
		}

		// <summary>
		// Sets the HTTP handler for this instance.
		// </summary>
		/// <param name="handler">
		/// A <see cref="IHttpHandler"/> specifying the HTTP handler to use.
		/// </param>
		public void SetHttpHandler (IHttpHandler handler)
		{
			httpHandler = handler;
		}

		// <summary>
		// Called when the JSON response handler reports a desync failure, reports the desync event
		// and terminates the TCP connection.
		// </summary>
		/// <param name="source">
		/// A <see cref="System.Object"/> containing the JSON response handler that triggered
		/// the desync event.
		/// </param>
		/// <param name="eventArgs">
		/// A <see cref="DesyncEventArgs"/> containing information on the details of this
		/// desync failure.
		/// </param>
		private void OnDesyncDelegate (object source, DesyncEventArgs eventArgs)
		{
			// TCP is disabled before the event is queued, so reconnecting is already off when the
			// resulting disconnect is handled and no retry is scheduled.
			connectionHandler.DisableTcp ();
			MessageQueue.Invoke (DesyncEvent, this, eventArgs);
		}

		// <summary>
		// Locks this network handler and terminates the current TCP connection
		// reporting an invalid protocol desync error.
		// </summary>
		/// <param name="forceInstantReload">
		/// A <see cref="System.Boolean"/> containing whether or not to force an
		/// instantaneous full terminate and reload of the game.
		/// </param>
		public void ThrowDesync (bool forceInstantReload = false)
		{
			// With no error given, the desync is reported as Error.FatalSyncError.
			ThrowDesync (Error.FatalSyncError, forceInstantReload);
		}
		
		// <summary>
		// Locks this network handler and terminates the current TCP connection
		// with the specified error code that describes the desync.
		// </summary>
		/// <param name="error">
		/// A <see cref="Error"/> containing the error type for this desync.
		/// </param>
		/// <param name="forceInstantReload">
		/// A <see cref="System.Boolean"/> containing whether or not to force an
		/// instantaneous full terminate and reload of the game.
		/// </param>
		public void ThrowDesync (Error error, bool forceInstantReload = false)
		{
			// Same order as OnDesyncDelegate: stop reconnecting and close the socket first, then
			// queue the event.
			connectionHandler.DisableTcp ();
			MessageQueue.Invoke (DesyncEvent, this, new DesyncEventArgs (error, forceInstantReload, 0));
		}

		// <summary>
		// Invokes the server kick event on the current thread.
		// </summary>
		/// <param name="source">
		/// A <see cref="System.Object"/> containing the source of this kick event.
		/// </param>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/> containing additional event information.
		/// </param>
		public void FireKickEvent (object source, EventArgs e)
		{
			MessageQueue.Invoke (ServerKickEvent, source, e);
		}
		
		// <summary>
		// Invokes the server shutdown event on the current thread.
		// </summary>
		/// <param name="source">
		/// A <see cref="System.Object"/> containing the source of this shutdown event.
		/// </param>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/> containing additional event information.
		/// </param>
		public void FireShutdownEvent (object source, EventArgs e)
		{
			MessageQueue.Invoke (ServerShutdownEvent, source, e);
		}
		
		// <summary>
		// Implementation of the IDIsposable Dispose method. Disposes child IDisposable classes.
		// </summary>
		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}
		
		// <seealso cref="Dispose"/>
		// <summary>
		// Implementation of the IDisposable Dispose method. Disposes child IDisposable classes.
		// </summary>
		protected virtual void Dispose (bool disposing)
		{
			// Repeated calls, including from the finaliser after an explicit Dispose, do nothing.
			if (disposed) {
				return;
			}
			// TCP is disabled on both the explicit and the finaliser path; only the explicit path
			// disposes the owned objects.
			connectionHandler.DisableTcp ();
			if (disposing) {
				commandHandler.Dispose ();
				// The HTTP handler is optional and may never have been set.
				if (httpHandler != null) {
					httpHandler.Dispose ();
				}
				tcpHandler.Dispose ();
				connectionHandler.Dispose ();
			}
			disposed = true;
		}
		
		// <seealso cref="Dispose"/>
		// <summary>
		// Finaliser for this instance.
		// </summary>
		~NetworkHandler ()
		{
			Dispose (false);
		}
		
	}

}
