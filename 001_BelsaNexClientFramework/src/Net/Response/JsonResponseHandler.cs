using System;

using LitJson;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientFramework.Utils;

namespace BelsaNex.ClientFramework.Net.Response
{
	/// <summary>
	/// Used to listen for responses from the server
	/// </summary>
	public class JsonResponseHandler
	{
		/// <summary>
		/// Dispatched when we receive an error response
		/// </summary>
		public event EventHandler ErrorReceived;
		
		/// <summary>
		/// desync
		/// </summary>
		public event DesyncEvent OnDesyncDelegate;
		
		/// <summary>
		/// deAuth
		/// </summary>
		public event Action OnDeauthenticateDelegate;

		/// <summary>
		/// The server's clock is taken from the first reply carrying a time, and again from the
		/// next one after TriggerTimeSync.
		/// </summary>
		private volatile bool timeSyncRequested = true;

		/// <summary>
		/// Parses a server response and dispatches any error it contains
		/// </summary>
		public JsonResponse HandleResponse( JsonData data )
		{
			// Logs and returns null, so callers must handle a null response.
			if ( data == null )
			{
				FrameworkLogger.Error( "JsonData was null when attempting to parse the Json Response" );
				return null;
			}

			JsonResponse response = new JsonResponse( data );
			if ( timeSyncRequested && response.time > 0 )
			{
				timeSyncRequested = false;
				TimerManager.Instance().SetServerTime( response.time );
			}
			if ( response.error != Error.None )
			{
				// Both codes ask the client to sign in again; this fires before any desync event
				// for the same reply.
				if ( response.error == Error.ReLoginRequired ||
						response.error == Error.HwidKeyNotActive )
				{
					if (OnDeauthenticateDelegate != null)
					{
						OnDeauthenticateDelegate();
					}
				}

				if ( response.error.IsDesyncError() )
				{
					// Only CallHistoryLost requests an immediate reload; every other desync error
					// leaves the reload choice to the listener.
					bool instantReload = response.error == Error.CallHistoryLost;
					int secondsRemaining = 0;
					// Only these two codes carry a countdown, read from data.seconds_remaining;
					// for all others it stays 0.
					if (response.error == Error.Suspended || response.error == Error.PlayerMaintenance)
					{
						secondsRemaining = data.Get("data").Get("seconds_remaining").GetInt();
					}
					ThrowDesync( response.error, instantReload, secondsRemaining );
				}

				// Every error reply reaches ErrorReceived, including those already reported as
				// deauth or desync, with the JsonResponse as sender.
				MessageQueue.Invoke( ErrorReceived, response );
			}

			return response;
		}

		public void TriggerTimeSync()
		{
			timeSyncRequested = true;
		}

		private void ThrowDesync( Error error, bool instantReload, int secondsRemaining )
		{
			if (OnDesyncDelegate != null)
			{
				OnDesyncDelegate( this, new DesyncEventArgs( error, instantReload, secondsRemaining ) );
			}
		}
	}
}
