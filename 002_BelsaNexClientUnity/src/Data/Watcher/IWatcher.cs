namespace BelsaNex.ClientUnity.Data.Watcher
{
	/// <summary>
	/// Keeps server subscriptions that must be sent again when the connection is set up anew.
	/// </summary>
	public interface IWatcher
	{
		void ConnectionReset();

		void Clear();
	}
}
