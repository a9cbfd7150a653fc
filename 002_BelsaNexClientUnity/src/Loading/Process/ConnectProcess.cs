/*
 * Brings the TCP connection up as a loading step. Execute resets the command handler, applies the
 * command timeout and gzip setting from server config, then completes at once if already
 * connected; otherwise it subscribes to state changes and starts connecting. The stored state
 * doubles as a subscription marker: Cleanup unsubscribes only while it is set and then clears it,
 * so Complete, Abort and a disconnect can each call it without detaching twice.
 */
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Core;
using System;

namespace BelsaNex.ClientUnity.Loading.Process
{
	public class ConnectProcess : AbstractLoadingProcess
	{
		/// <summary>
		/// Set in Execute and cleared by Cleanup; the config helpers read it, so they run before
		/// any Cleanup.
		/// </summary>
		private LoadingStateData state;

		public ConnectProcess()
		{
		}

		public override void Execute(LoadingStateData state)
		{
			// Send a connect event to the connection state machine
			this.state = state;
			IGameManager gameManager = state.loadingManager.GetGameManager();
			NetworkHandler networkHandler = gameManager.GetNetworkHandler();
			TcpConnectionStateHandler stateHandler =
				networkHandler.GetConnectionStateHandler();

			// Reset, timeout and gzip are applied before the connected check, so they take effect
			// even when the connection already exists.
			networkHandler.commandHandler.Reset();
			networkHandler.commandHandler.SetCommandResponseTimeout(
				GetCommandResponseTimeout());

			if (EnableGZipResponses())
			{
				networkHandler.tcpHandler.PacketReader.EnableGZip();
			}
			else
			{
				networkHandler.tcpHandler.PacketReader.DisableGZip();
			}

			if (stateHandler.GetConnectionState()
				== TcpConnectionState.Connected)
			{
				gameManager.GetLogger().MessageLog("Already connected");
				Complete();
				return;
			}

			stateHandler.StateChangeEvent += OnNetworkStateChange;
			stateHandler.StartConnect();
		}

		private void OnNetworkStateChange(object sender, EventArgs e)
		{
			// The state handler passes the new connection state as the sender.
			TcpConnectionState connectionState = (TcpConnectionState)sender;
			if (connectionState == TcpConnectionState.Connected)
			{
				Complete();
				return;
			}
			else if (connectionState == TcpConnectionState.Disconnected)
			{
				// A disconnect only detaches the handler; this process raises neither completion
				// nor abort from it.
				Cleanup();
			}
		}

		protected override void Complete()
		{
			Cleanup();
			base.Complete();
		}

		public override void Abort()
		{
			Cleanup();
			base.Abort();
		}

		private void Cleanup()
		{
			if (state != null)
			{
				state.loadingManager.GetGameManager().GetNetworkHandler()
					.GetConnectionStateHandler().StateChangeEvent -= OnNetworkStateChange;

				state = null;
			}
		}

		public override LoadingState GetState()
		{
			return LoadingState.Connect;
		}

		/// <summary>
		/// Uses the loading state's config, else the current session's; -1 when neither exists or
		/// the key is absent.
		/// </summary>
		private long GetCommandResponseTimeout()
		{
			ServerConfig config = state.GetConfig();
			if (config == null)
			{
				IGameSession session =
					GameClient.GetManager().GetGameSession();

				if (session != null)
				{
					config = session.GetServerConfig();
				}
			}

			if (config == null)
			{
				return -1;
			}

			return config.GetLong(
				ServerConfig.ClientSection,
				"command_response_timeout",
				-1);
		}

		private bool EnableGZipResponses()
		{
			ServerConfig config = state.GetConfig();
			if (config == null)
			{
				IGameSession session =
					GameClient.GetManager().GetGameSession();

				if (session != null)
				{
					config = session.GetServerConfig();
				}
			}

			if (config == null)
			{
				return false;
			}

			return config.GetBoolean(
				ServerConfig.ClientSection,
				"gzip_responses",
				false);
		}
	}
}
