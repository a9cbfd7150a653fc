/*
 * Holds the path segments, each wrapped in slashes, that group server commands by area, such as
 * auth, city, player, alliance or march.
 */
namespace BelsaNex.ClientFramework.Net.Common
{
	public static class CommandInterface
	{
		/// <summary>
		/// These fields are static readonly rather than const, so callers read them at run time
		/// instead of having the values copied into their own code.
		/// </summary>
		public static readonly string	Event		= "/event/";
		public static readonly string	Auth		= "/auth/";
		public static readonly string	Carrier		= "/carrier/";
		public static readonly string	City		= "/city/";
		public static readonly string	Player		= "/player/";
		public static readonly string	Structure	= "/structure/";
        public static readonly string	Research	= "/research/";
		public static readonly string   Hero		= "/hero/";
		public static readonly string   Alliance	= "/alliance/";
		public static readonly string	Cache		= "/cache/";
		public static readonly string   Mission		= "/mission/";
		public static readonly string   Objective	= "/objective/";
		public static readonly string   Realm		= "/realm/";
		public static readonly string   March		= "/march/";
		public static readonly string   Challenge	= "/challenge/";
		public static readonly string   Channel		= "/channel/";
	}
}
