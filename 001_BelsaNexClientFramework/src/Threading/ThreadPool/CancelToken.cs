namespace BelsaNex.ClientFramework.Threading.ThreadPool
{
	/// <summary>
	/// A flag that one thread sets to ask a worker thread to stop.
	/// </summary>
	public class CancelToken
	{
		private volatile bool cancelRequest;

		public bool IsCancelRequest { get { return cancelRequest; } }

		public void Cancel()
		{
			cancelRequest = true;
		}
	}
}
