/*
 * Owns the realm and channel watchers and replays their subscriptions when the TCP connection
 * state becomes CREDENTIALS_REQUIRED. It learns of that state through the connection state
 * handler's change event. Dispose detaches the handler and clears both watchers' lists without
 * sending unwatch or unsubscribe packets.
 */
using System;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Tcp;
using BelsaNex.ClientUnity.Core;

namespace BelsaNex.ClientUnity.Data.Watcher
{
	public class WatcherManager
	{
		private IGameManager gameManager;
		public RealmWatcher realmWatcher;
		public ChannelWatcher channelWatcher;

		public WatcherManager ( IGameManager gameManager )
		{
			this.gameManager = gameManager;
			this.realmWatcher = new RealmWatcher(gameManager);
			this.channelWatcher = new ChannelWatcher(gameManager);

			gameManager.GetNetworkHandler().GetConnectionStateHandler().StateChangeEvent += OnTcpStateChange;
		}
		
		private void OnTcpStateChange ( object sender, EventArgs e )
		{
			// The new state comes in as the sender object, not in the EventArgs, and is cast
			// directly.
			var newState = ((TcpConnectionState)sender);
			if (newState == TcpConnectionState.CREDENTIALS_REQUIRED)
			{
				realmWatcher.ConnectionReset();
				channelWatcher.ConnectionReset();
			}
		}
		
		public void Dispose ()
		{
			gameManager.GetNetworkHandler().GetConnectionStateHandler().StateChangeEvent -= OnTcpStateChange;
			this.realmWatcher.Clear();
			this.channelWatcher.Clear();
		}
	}
}
