namespace BelsaNex.ClientFramework.Threading.Messaging
{
	/// <summary>
	/// Owns the message queue that MessageQueue.Invoke fills from any thread; the main loop calls
	/// ProcessQueue once a frame to run the queued handlers on its own thread.
	/// </summary>
	public class MessageHandler
	{
		private static readonly MessageHandler instance = new MessageHandler();

		private readonly MessageQueue messageQueue = new MessageQueue();

		public static MessageHandler Instance()
		{
			return instance;
		}

		public MessageQueue GetMessageQueue()
		{
			return messageQueue;
		}

		public void ProcessQueue()
		{
			messageQueue.Dispatch();
		}
	}
}
