using System;

namespace BelsaNex.ClientFramework.Threading.Messaging
{
	/// <summary>
	/// One queued call of an event handler with its sender and arguments.
	/// </summary>
	public class MessageEvent
	{
		private readonly EventHandler handler;
		private readonly object source;
		private readonly EventArgs eventArgs;

		public MessageEvent(EventHandler handler, object source, EventArgs eventArgs)
		{
			this.handler = handler;
			this.source = source;
			this.eventArgs = eventArgs;
		}

		/// <summary>
		/// Null when there is no handler, that is when the event has no subscribers.
		/// </summary>
		public static MessageEvent TryCreate(EventHandler handler, object source, EventArgs eventArgs)
		{
			if (handler == null)
				return null;
			return new MessageEvent(handler, source, eventArgs);
		}

		public void Dispatch()
		{
			handler(source, eventArgs);
		}
	}
}
