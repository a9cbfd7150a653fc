/*
 * Keeps the server type, network destination, asset bundle extension and version fixed from
 * construction, and answers queries about them. Every server type other than Live counts as a
 * development environment.
 */
using System;

using BelsaNex.ClientFramework.Log;

namespace BelsaNex.ClientFramework.Net.Common
{
	/// <summary>
	/// Used to determine what environment the server is in so the client can properly connect
	/// </summary>
	public class ServerEnvironment : IServerEnvironment
	{
		private readonly ServerType	serverType;
		private readonly string		networkDestination;
		private readonly string     assetBundleExtension;
        private readonly string     version;

        public ServerEnvironment( ServerType serverType, string networkDestination, string assetBundleExtension, string version )
		{
			this.serverType				= serverType;
            this.networkDestination		= networkDestination;
            this.assetBundleExtension	= assetBundleExtension;
            this.version                = version;
            // A null or empty version only logs a warning and construction still succeeds.
            // GetClientVersion on a Live server then returns just "v".
            if (string.IsNullOrEmpty(version))
            {
                FrameworkLogger.Warning("Server Environment Version is null or empty: " + version);
            }
        }

		public ServerType GetServerType()
		{
            return serverType;
		}

		public string GetNetworkDestination()
		{
			return networkDestination;
		}
		
		public string GetAssetBundleExtension()
		{
			return assetBundleExtension;
		}

		public bool IsDevEnvironment()
		{
			return serverType != ServerType.Live;
		}

        public string GetClientVersion()
        {
            // Only Live reports the real version, with a v in front (version 1.2 gives v1.2);
            // every other type reports dev.
            if (serverType == ServerType.Live)
            {
                return "v" + this.version;
            }
            else
            {
                return "dev";
            }
        }
	}
}
