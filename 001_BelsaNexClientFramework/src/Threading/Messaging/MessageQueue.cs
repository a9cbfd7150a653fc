using System;
using BelsaNex.ClientFramework.Log;
using System.Collections.Generic;

namespace BelsaNex.ClientFramework.Threading.Messaging
{

	// <summary>
	// Stores a list of message events in a queue.
	// </summary>
	public class MessageQueue
	{
		
		/// <summary>
		/// Dispatch only walks the list handed back by Swap, so events added while it runs are not
		/// part of that pass.
		/// </summary>
		private DoubleBufferList<MessageEvent> queue;
		/// <summary>
		/// Set for the whole of Dispatch so that a handler calling Dispatch again returns at once
		/// instead of nesting.
		/// </summary>
		private bool dispatching;
		
		// <summary>
		// Initialises a new instance of the <see cref="MessageQueue"/> class.
		// </summary>
		public MessageQueue()
		{
			queue = new DoubleBufferList<MessageEvent> ();
		}
		
		// <summary>
		// Invokes the specified event handler on the current thread's message queue.
		// </summary>
		/// <param name="invokeEvent">
		/// A <see cref="EventHandler"/> to invoke on the current thread.
		/// </param>
		/// <returns>
		/// A <see cref="System.Boolean"/> containing false on failure
		/// or true on success.
		/// </returns>
		public static bool Invoke (EventHandler invokeEvent)
		{
			return Invoke (MessageEvent.TryCreate (invokeEvent, null, null));
		}
		
		// <summary>
		// Invokes the specified event handler on the current thread's message queue
		// with the specified sender.
		// </summary>
		/// <param name="invokeEvent">
		/// A <see cref="EventHandler"/> to invoke on the current thread.
		/// </param>
		/// <param name="source">
		/// A <see cref="System.Object"/> containing the object to pass as the sender to the event handler.
		/// </param>
		/// <returns>
		/// A <see cref="System.Boolean"/> containing false on failure
		/// or true on success.
		/// </returns>
		public static bool Invoke (EventHandler invokeEvent, object source)
		{
			return Invoke (MessageEvent.TryCreate (invokeEvent, source, null));
		}
		
		// <summary>
		// Invokes the specified event handler on the current thread's message queue
		// with the specified sender.
		// </summary>
		/// <param name="invokeEvent">
		/// A <see cref="EventHandler"/> to invoke on the current thread.
		/// </param>
		/// <param name="source">
		/// A <see cref="System.Object"/> containing the object to pass as the sender to the event handler.
		/// </param>
		/// <param name="eventArgs">
		/// A <see cref="System.EventArgs"/> containing the event arguments to pass to the event handler.
		/// </param>
		/// <returns>
		/// A <see cref="System.Boolean"/> containing false on failure
		/// or true on success.
		/// </returns>
		public static bool Invoke (EventHandler invokeEvent, object source, EventArgs eventArgs)
		{
			return Invoke (MessageEvent.TryCreate (invokeEvent, source, eventArgs));
		}
		
		// <summary>
		// Adds the specified message event to the current thread's message queue.
		// </summary>
		/// <param name="messageEvent">
		/// A <see cref="MessageEvent"/> to add to the queue on the current thread.
		/// </param>
		/// <returns>
		/// A <see cref="System.Boolean"/> containing false on failure
		/// or true on success.
		/// </returns>
		public static bool Invoke (MessageEvent messageEvent)
		{
			// The overloads above pass the result of TryCreate straight here, so a null from it is
			// reported as false and nothing is queued.
			if (messageEvent == null) {
				return false;
			}
			// Events go to the queue held by the MessageHandler instance; with no handler or no
			// queue the event is dropped and false is returned.
			MessageHandler handler = MessageHandler.Instance ();
			if (handler == null) {
				return false;
			}
			MessageQueue messageQueue = handler.GetMessageQueue ();
			if (messageQueue == null) {
				return false;
			}
			messageQueue.Add (messageEvent);
			return true;
		}
		
		// <summary>
		// Gets this thread's message queue.
		// </summary>
		/// <returns>
		/// A <see cref="MessageQueue"/> containing this thread's message queue.
		/// </returns>
		public static MessageQueue Get ()
		{
			// Unlike Invoke, this does not check for a missing handler or queue.
			return MessageHandler.Instance ().GetMessageQueue ();
		}

		// <summary>
		// Adds the specified message event to this message queue.
		// </summary>
		/// <param name="messageEvent">
		/// A <see cref="MessageEvent"/> to add to this message queue.
		/// </param>
		public void Add (MessageEvent messageEvent)
		{
			queue.Add (messageEvent);
		}

		// <summary>
		// Returns a value indicating if this message queue has events to dispatch.
		// </summary>
		/// <returns>
		/// A <see cref="System.Boolean"/> containing false if there is nothing
		/// in this message queue or true if there is at least 1 item to be
		/// dispatched.
		/// </returns>
		public bool HasInput ()
		{
			return queue.HasInput ();
		}

		// <summary>
		// Dispatches all events and clears this message queue.
		// </summary>
		public void Dispatch ()
		{
			if (!queue.HasInput () || dispatching) {
				return;
			}
			dispatching = true;
			// The count is read once, so the batch size is fixed before any handler runs.
			List<MessageEvent> dispatchList = queue.Swap ();
			int count = dispatchList.Count;
			for (int i = 0; i < count; i++) {
				MessageEvent ev = dispatchList [i];
				// A failing event is logged and the rest of the batch still runs.
				try {
					ev.Dispatch ();
				} catch (Exception e) {
					FrameworkLogger.Instance().GetLogger().MessageLogError("Caught exception in message queue.");
					FrameworkLogger.Instance().GetLogger().MessageLogException(e);
				}
			}
			dispatching = false;
		}
		
	}
	
}
