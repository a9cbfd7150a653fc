/*
 * Keeps the list of watched realm ids and sends watch and unwatch packets for them through the TCP
 * packet writer. A cache limit set by SetMaxRealmNodesCached is added to each watch packet when it
 * is positive. ConnectionReset sends watch again for every stored realm with the duplicate warning
 * turned off, since each id is already in the list.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net.Tcp;
using BelsaNex.ClientFramework.Net.Tcp.Packet;
using BelsaNex.ClientUnity.Core;

namespace BelsaNex.ClientUnity.Data.Watcher
{
	public class RealmWatcher : IWatcher
	{
		private List<long> watchedRealms;
		private int maxRealmNodesCached;
		private IGameManager gameManager;

		public RealmWatcher ( IGameManager gameManager )
		{
			this.gameManager = gameManager;
			this.watchedRealms = new List<long>(2);
			// -1 means no limit is sent; any value of zero or below has the same effect.
			this.maxRealmNodesCached = -1;
		}

		public void ConnectionReset ()
		{
			foreach (var realmUid in this.watchedRealms)
			{
				Watch(realmUid, false);
			}
		}

		public void SetMaxRealmNodesCached ( int maxRealmNodesCached )
		{
			this.maxRealmNodesCached = maxRealmNodesCached;
		}

		public bool IsSubscribed ( long realmUid )
		{
			return this.watchedRealms.Contains(realmUid);
		}

		public void Watch ( long realmUid, bool warn = true )
		{
			if (realmUid <= 0)
			{
				FrameworkLogger.Error("Attempted to watch an invalid realm: " + realmUid);
				return;
			}
			
			// A repeat watch still sends the packet again. Only the optional warning sets it apart
			// from a first watch.
			if (!this.watchedRealms.Contains(realmUid))
			{
				this.watchedRealms.Add(realmUid);
			}
			else if (warn)
			{
				FrameworkLogger.Warning("Attempted to watch the same realm twice: " + realmUid);
			}

			if (this.maxRealmNodesCached > 0)
			{
				gameManager.GetNetworkHandler().tcpHandler.PacketWriter.Add( new TcpPacket("watch " + realmUid + " " + maxRealmNodesCached));
			}
			else
			{
				gameManager.GetNetworkHandler().tcpHandler.PacketWriter.Add( new TcpPacket("watch " + realmUid ));
			}
		}

		public void Unwatch ( long realmUid )
		{
			if (realmUid <= 0)
			{
				FrameworkLogger.Error("Attempted to unwatch an invalid realm: " + realmUid);
				return;
			}
			
			// The unwatch packet goes out even when the id was not in the list.
			this.watchedRealms.Remove(realmUid);
			gameManager.GetNetworkHandler().tcpHandler.PacketWriter.Add( new TcpPacket("unwatch " + realmUid ));
		}

		public void Unwatch ()
		{
			// Loops over a copy because Unwatch(long) removes ids from watchedRealms, and changing
			// a list while looping over it throws.
			foreach (var realmUid in new List<long>(this.watchedRealms))
			{
				Unwatch(realmUid);
			}
		}
		
		public void Clear ()
		{
			watchedRealms.Clear();
		}
	}
}
