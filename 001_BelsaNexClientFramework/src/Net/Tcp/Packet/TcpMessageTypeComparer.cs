/*
 * Compares TcpPacketType keys by value and hashes them by their int cast.
 */
using System.Collections.Generic;

namespace BelsaNex.ClientFramework.Net.Tcp.Packet {
	public class TcpMessageTypeComparer : IEqualityComparer<TcpPacketType> {
		public bool Equals(TcpPacketType x, TcpPacketType y) {
			return x == y;
		}

		public int GetHashCode(TcpPacketType type) {
			return (int)type;
		}
	}
}
