/*
 * Tracks the channels the client has subscribed to and sends subscribe and unsubscribe packets
 * through the TCP handler's packet writer. The list of channel ids is kept so ConnectionReset can
 * send a subscribe packet again for each one after the connection is set up anew. Clear empties
 * the list without sending anything.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net.Tcp;
using BelsaNex.ClientFramework.Net.Tcp.Packet;
using BelsaNex.ClientUnity.Core;

namespace BelsaNex.ClientUnity.Data.Watcher
{
	public class ChannelWatcher : IWatcher
	{
		private readonly List<long> subscribedChannels;
		private IGameManager gameManager;

		public ChannelWatcher ( IGameManager gameManager )
		{
			this.gameManager = gameManager;
			this.subscribedChannels = new List<long>(4);
		}

		public void ConnectionReset ()
		{
			for (int i = 0; i < subscribedChannels.Count; i++)
			{
				Subscribe(subscribedChannels[i]);
			}
		}

		public bool IsSubscribed (long channelUid)
		{
			return subscribedChannels.Contains(channelUid);
		}

		public List<long> GetSubscribedChannels ()
		{
			// Returns the live list, not a copy, so a caller's changes alter what ConnectionReset
			// sends again.
			return subscribedChannels;
		}

		public void Subscribe ( long channelUid )
		{
			if (channelUid <= 0)
			{
				FrameworkLogger.Error("Attempted to subscribe to invalid channel: " + channelUid);
				return;
			}
			
			// The packet is sent even for an id already in the list; only the list is kept free of
			// duplicates. That is also why calling Subscribe from ConnectionReset's loop adds no
			// entries.
			gameManager.GetNetworkHandler().tcpHandler.PacketWriter.Add( new TcpPacket("subscribe " + channelUid));
			if (!subscribedChannels.Contains(channelUid))
			{
				subscribedChannels.Add(channelUid);
			}
		}

		public void Unsubscribe ( long channelUid )
		{
			// Unlike Subscribe, there is no check on the id here, and the packet is sent whether
			// or not the id is in the list.
			gameManager.GetNetworkHandler().tcpHandler.PacketWriter.Add( new TcpPacket("unsubscribe " + channelUid));
			subscribedChannels.Remove(channelUid);
		}
		
		public void Clear ()
		{
			subscribedChannels.Clear();
		}
	}
}
