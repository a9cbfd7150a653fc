using System;
using System.Collections.Generic;
using System.Threading;

using LitJson;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net.Command.Protocol;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Net.Http.Common;
using BelsaNex.ClientFramework.Net.Response;
using BelsaNex.ClientFramework.Net.Tcp;
using BelsaNex.ClientFramework.Net.Tcp.Packet;
using BelsaNex.ClientFramework.Threading;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientFramework.Utils;

namespace BelsaNex.ClientFramework.Net.Command
{
	/// <summary>
	/// Responsible for sending a <see cref="NetCommand"/> and letting the listener know when a response has been received
	/// </summary>
	public class NetCommandHandler : IDisposable
	{
		/// <summary>
		/// 120 seconds.
		/// </summary>
		public static readonly int ReconnectTimeoutSeconds = 120;	// Two minutes

		public event EventHandler SendRequestEvent;
		public event EventHandler ReceiveRequestEvent;
		/// <summary>
		/// Raised through MessageQueue with the request as sender when no answer came within the
		/// command response timeout; the request then fails and is retried.
		/// </summary>
		public event EventHandler CommandTimeoutEvent;

		private  readonly NetworkHandler	networkHandler;
		private  Timer						retryTimer;
		private	 NetCommandQueue			commandQueue;
		private	 NetCommandProcessQueue		requestQueue;
		public	 readonly NetCommandLagModule	lagModule;
		/// <summary>
		/// When false, new commands are dropped and nothing is pushed.
		/// </summary>
		private  bool						enabled					= true;
		/// <summary>
		/// True while a retry delay is pending; it blocks every send, not just the retried command.
		/// </summary>
		private  bool						delayCommands			= false;
		private	 int						retryCount				= 0;
		/// <summary>
		/// The command being retried; the retry state is cleared only when this same command
		/// succeeds or safely fails, so other commands finishing leave the time limit running.
		/// </summary>
		private  NetCommand					lastRetryCommand		= null;
		/// <summary>
		/// Total time allowed for retries, measured from the first failure and not restarted on
		/// each attempt.
		/// </summary>
		private	 long   					commandTimeoutDurationSeconds = 20L;
		/// <summary>
		/// Server time in seconds after which retrying gives up; 0 means no retry window is open.
		/// </summary>
		private  long						retryTimeout			= 0L;
		private  int						retryDelayMs			= 1000;
		/// <summary>
		/// Seconds to wait for a sent command's answer; 0 or less waits without limit.
		/// </summary>
		private  long						commandResponseTimeoutSeconds = -1L;
		private  Timer						responseTimer;
		/// <summary>
		/// False while the game is paused: commands stay queued and nothing is pushed.
		/// </summary>
		private  bool						polling					= true;

		private Dictionary<NetCommandProtocol, ICommandProtocolHandler>		protocolHandlers;

		public NetCommandHandler( NetworkHandler networkHandler )
		{
			this.networkHandler	= networkHandler;

			requestQueue		= new NetCommandProcessQueue();
			commandQueue		= new NetCommandQueue( this );
			lagModule			= new NetCommandLagModule( this );

			protocolHandlers	= new Dictionary<NetCommandProtocol, ICommandProtocolHandler>( new NetProtocolComparer() );
			protocolHandlers.Add( NetCommandProtocol.Tcp, new TcpCommandProtocolHandler( networkHandler ) );
			protocolHandlers.Add( NetCommandProtocol.Http, new HttpCommandProtocolHandler( networkHandler ) );
		}

		internal NetCommandProcessQueue GetRequestQueue()
		{
			return requestQueue;
		}

		internal NetCommandQueue GetCommandQueue()
		{
			return commandQueue;
		}

		public ICommandProtocolHandler GetProtocolHandler(NetCommandProtocol protocol)
		{
			return protocolHandlers[ protocol ];
		}

		/// <summary>
		/// Gets the protocol based on the current connection information: TCP once the connection
		/// state handler has enabled it, HTTP before that.
		/// </summary>
		public NetCommandProtocol GetCurrentConnectionProtocol()
		{
			TcpConnectionStateHandler stateHandler = networkHandler.GetConnectionStateHandler();
			if ( stateHandler == null || stateHandler.IsEnabled() )
				return NetCommandProtocol.Tcp;
			return NetCommandProtocol.Http;
		}

		/// <summary>
		/// Determines whether this instance needs to reconnect
		/// </summary>
		public bool NeedsToReconnect()
		{
			return false;
		}

		/// <summary>
		/// Is the commandHandler processing commands
		/// </summary>
		public bool IsEnabled()
		{
			return enabled;
		}

		/// <summary>
		/// Set whether the commandHandler is processing commands.
		/// </summary>
		public void SetEnabled( bool enabled )
		{
			// Switching state in either direction clears all queued and in-flight commands;
			// setting the same value keeps them.
			if ( this.enabled != enabled )
			{
				Reset();
			}

			this.enabled = enabled;
		}

		/// <summary>
		/// Queues a command to be sent to the server
		/// </summary>
		public void QueueCommand( NetCommand command )
		{
			if ( !enabled )
				return;

			command.ResponseFailed += OnRequestFailed;
			command.ResponseReceived += OnRequestReceived;

			if (command.Prerequisite != null && !command.Prerequisite.IsMet())
				command.Prerequisite.AddListener( OnPrerequisiteCompleted );

			commandQueue.Add( command );
			PushNextRequests();
			// Lag is checked after the push, so a command sent at once also refreshes the
			// last-send time first.
			lagModule.OnCommandQueued();
		}

		/// <summary>
		/// Undoes every subscription made in QueueCommand before removing the command, so a removed
		/// command no longer calls back.
		/// </summary>
		private void RemoveCommand(NetCommand command)
		{
			command.ResponseFailed -= OnRequestFailed;
			command.ResponseReceived -= OnRequestReceived;

			if (command.Prerequisite != null)
				command.Prerequisite.RemoveListener( OnPrerequisiteCompleted );

			commandQueue.Remove( command );
			lagModule.OnCommandRemoved();
		}

		private void OnPrerequisiteCompleted( object sender, EventArgs e )
		{
			PushNextRequests();
		}

		/// <summary>
		/// Pushes the next commands to the server. 
		/// </summary>
		private void PushNextRequests()
		{
			lock ( requestQueue )
			{
				// Sending stops while disabled, while the one request slot is busy, or during a retry
				// delay.
				if ( !enabled || !polling || requestQueue.IsFull() || delayCommands )
					return;

				// Reconnect on a ready connection: the call id counter is reset so numbering starts
				// again on the new connection, and nothing is sent this time.
				if ( NeedsToReconnect() )
				{
					if (networkHandler.GetConnectionStateHandler().GetConnectionState() == TcpConnectionState.Ready)
					{
						FrameworkLogger.Warning("No command received in a while...reconnecting");
						networkHandler.tcpHandler.Connection.Disconnect( TcpDisconnectReason.TimeOut );
						requestQueue.ResetCallID();
					}
					return;
				}

				// Takes at most as many commands as there are free slots; with one slot, this is at
				// most one.
				NetCommand[] commands = commandQueue.Get( requestQueue.Space() );
				if ( commands == null )
					return;

				NetCommandProtocol protocol = GetCurrentConnectionProtocol();

				for (int i = 0; i < commands.Length; i++)
				{
					NetCommand command = commands[i];
					if (command == null)
						continue;

					NetCommandRequest request = Send( command, protocol );
					// A failed send stops the batch so later commands cannot overtake the one that
					// failed.
					if ( request == null )
						return;
				}
			}
		}

		private NetCommandRequest Send( NetCommand command, NetCommandProtocol protocol )
		{
			ICommandProtocolHandler handler = null;
			protocolHandlers.TryGetValue( protocol, out handler );

			// Returns null when the command is already in flight, and nothing is sent for it.
			NetCommandRequest request = requestQueue.CreateRequest( command );
			if ( request != null )
			{
				// handler is non-null here, as both protocols that GetCurrentConnectionProtocol
				// returns are registered.
				if (!handler.Send( request ) )
				{
					// The slot is freed after a failed send, but the command stays in the command
					// queue for a later push.
					requestQueue.Remove( request );
					return null;
				}

				lagModule.OnCommandAttemptSent();
				WatchResponse( request );
				MessageQueue.Invoke(SendRequestEvent, request, new NetRequestEventArgs(request, protocol));
			}

			return request;
		}

		public void SetCommandResponseTimeout( long seconds )
		{
			commandResponseTimeoutSeconds = seconds;
		}

		public void EnablePoll()
		{
			polling = true;
			PushNextRequests();
		}

		public void DisablePoll()
		{
			polling = false;
		}

		private void WatchResponse( NetCommandRequest request )
		{
			if ( commandResponseTimeoutSeconds <= 0 )
				return;

			if ( responseTimer != null )
				responseTimer.Dispose();
			responseTimer = new Timer( OnResponseTimeout, request, commandResponseTimeoutSeconds * 1000L, -1 );
		}

		/// <summary>
		/// Runs on a thread pool thread; an answered or removed request is left alone.
		/// </summary>
		private void OnResponseTimeout( object state )
		{
			NetCommandRequest request = (NetCommandRequest) state;
			if ( request.IsDisposed || requestQueue.GetByRequestId( request.RequestId ) != request )
				return;

			MessageQueue.Invoke( CommandTimeoutEvent, request );
			request.RequestFailed();
		}

		/// <summary>
		/// A command has timed out
		/// </summary>
		private void OnRequestFailed( object sender, EventArgs e )
		{
			if (!enabled)
				return;

			NetCommandRequest request = sender as NetCommandRequest;
			if (request == null)
				return;

			// Read before the window is opened so the 20 second limit starts from this failure,
			// e.g. a failure at t=100 allows retries until t=120.
			long currentTime = TimerManager.GetServerTimeSeconds();

			MessageQueue.Invoke(ReceiveRequestEvent, request);

			// If we've received a desync issue and are throwing is, stop here.
			if ( request.IsDesynced )
			{
				ThrowDesync(request.Error, false);
			}
			else if ( request.Error.IsClientSafeError() )
			{
				HandleSafeFail(request);
			}
			else
			{
				if ( !request.Error.IsRetryError() )
				{
					FrameworkLogger.Warning("This error is not a retry error, retrying anyway: " + request.Error);
				}

				// Only allow retres within a certain time range
				if (retryTimeout == 0)
					retryTimeout = currentTime + commandTimeoutDurationSeconds;		// allow this command a max of currentTime+commandTimeoutDuration;

				// Past the window, or with no command to resend, the client is marked desynced
				// with Error.None and the command is not requeued.
				if ( currentTime > retryTimeout || request.NetCommand == null )
				{
					FrameworkLogger.Error( "Timeout reached for a command" );
					ThrowDesync( Error.None, false );
				}
				else
				{
					retryCount++;
					FrameworkLogger.Warning("Retrying net command... Attempt #" + retryCount);

					// Use this value when entering the retry callback
					lastRetryCommand = request.NetCommand;

					lock ( requestQueue )
					{
						// Remove the request but do not dispose the command
						requestQueue.Remove(request);
						commandQueue.Insert( request.NetCommand );
						request.Dispose();

						RetryAfterDelay();
					}
					lagModule.OnCommandRetry();
				}
			}
		}

		/// <summary>
		/// Retries are throttled to one per retryDelayMs (1 second); a further failure while
		/// waiting does not extend the delay.
		/// </summary>
		private void RetryAfterDelay()
		{
			if (delayCommands)
				return;

			delayCommands = true;

			if ( retryTimer != null )
			{
				// A due time of -1 ms disables the period, so the timer fires once per retry.
				retryTimer.Change(retryDelayMs, -1);
			}
			else
			{
				retryTimer = new Timer( OnRetryCallback, null, retryDelayMs, -1 );
			}
		}

		/// <summary>
		/// Runs on a thread pool thread, not the thread that queued the command.
		/// </summary>
		private void OnRetryCallback( object state )
		{
			lock ( requestQueue )
			{
				delayCommands = false;
				PushNextRequests();
			}
		}
		
		/// <summary>
		/// A command has received a success response.
		/// </summary>
		private void OnRequestReceived( object sender, EventArgs e )
		{
			NetCommandRequest request = sender as NetCommandRequest;
			if (request == null)
				return;

			MessageQueue.Invoke(ReceiveRequestEvent, request);

			NetCommand command = request.NetCommand;

			// Success of the command being retried, or of any command when none is retried, closes
			// the retry window.
			if (lastRetryCommand == null || lastRetryCommand == command)
			{
				retryTimeout = 0;
				retryCount = 0;
				lastRetryCommand = null;
			}

			// The slot is freed before the command is dropped, so the push below can send the next
			// one.
			requestQueue.Remove( request );
			RemoveCommand(command);
			PushNextRequests();
		}


		/// <summary>
		/// Treats a client-safe error like a success: the command is not retried and the queue
		/// moves on.
		/// </summary>
		private void HandleSafeFail( NetCommandRequest request )
		{
			NetCommand command = request.NetCommand;

			if (lastRetryCommand == null || lastRetryCommand == command)
			{
				retryTimeout = 0;
				retryCount = 0;
				lastRetryCommand = null;
			}

			requestQueue.Remove( request );
			RemoveCommand( command );
			PushNextRequests();
		}

		/// <summary>
		/// Cancel evertying that is processing, used for error cases.
		/// </summary>
		public void CancelRequests()
		{
			lock ( requestQueue )
			{
				NetCommandRequest[] cancelled = requestQueue.ClearProcessingRequests();

				// insert back in reverse order
				if ( cancelled != null )
				{
					for ( int i = cancelled.Length - 1; i >= 0; i-- )
					{
						NetCommandRequest command = cancelled[ i ];
						commandQueue.Insert( command.NetCommand );
					}
				}
			}
		}

		public void Ready()
		{
			PushNextRequests();
		}

		private void ThrowDesync(Error error, bool instantReload)
		{
			networkHandler.ThrowDesync(error, instantReload);
		}

		/// <summary>
		/// The timer is disposed first so a pending retry cannot push commands into the queues
		/// after Reset clears them.
		/// </summary>
		public void Dispose()
		{
			if (retryTimer != null)
			{
				retryTimer.Dispose();
				retryTimer = null;
			}
			if (responseTimer != null)
			{
				responseTimer.Dispose();
				responseTimer = null;
			}

			Reset();
		}

		/// <summary>
		/// Does not clear delayCommands or the timer, so a pending retry delay still holds back
		/// sending after a reset.
		/// </summary>
		public void Reset()
		{
			lock ( requestQueue )
			{
				commandQueue.Clear();
				requestQueue.Clear();
				requestQueue.ResetCallID();
				lagModule.Reset();
				retryCount = 0;
				retryTimeout = 0L;
				lastRetryCommand = null;
			}
		}

		public void ResetCallHistory()
		{
			requestQueue.ResetCallID();
		}
	}
}
