/*
 * Treats protocols as equal when their values match and hashes each one as its integer value, so
 * it can serve as a dictionary key comparer.
 */
using System.Collections.Generic;

namespace BelsaNex.ClientFramework.Net.Command
{
	public class NetProtocolComparer : IEqualityComparer<NetCommandProtocol>
	{
		#region IEqualityComparer implementation

		public bool Equals(NetCommandProtocol x, NetCommandProtocol y)
		{
			return x == y;
		}

		public int GetHashCode(NetCommandProtocol protocol)
		{
			return (int)protocol;
		}

		#endregion
	}
}
