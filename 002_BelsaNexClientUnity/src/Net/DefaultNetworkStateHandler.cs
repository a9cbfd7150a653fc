using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Core;

namespace BelsaNex.ClientUnity.Net
{
	/// <summary>
	///  A default implementation of <see cref="AbstractNetworkStateHandler"/> which does not force
	/// any instant resyncs. Instead a warning is logged. No default close action is
	/// performed upon kick or shutdown.
	/// </summary>
	public class DefaultNetworkStateHandler : AbstractNetworkStateHandler
	{

		public DefaultNetworkStateHandler(IGameManager gameManager) : base(gameManager)
		{

		}
		
		/// <summary>
		/// Never performs an instant reload, so every desync ends in OnDesync.
		/// </summary>
		protected override bool ForceInstantReload()
		{
			return false;
		}

		/// <summary>
		/// Only logs a warning; secondsRemaining is not used.
		/// </summary>
		protected override void OnDesync(Error error, int secondsRemaining = 0)
		{
			gameManager.GetLogger().MessageLogWarning("Client Desync: " + error);
		}

		protected override void OnKick()
		{
			gameManager.GetLogger().MessageLogWarning("Client Kicked");
		}

		protected override void OnShutdown()
		{
			gameManager.GetLogger().MessageLogWarning("Server Shutdown");
		}
	}
}
