/*
 * Checks the message queue and the timer manager through the shared message handler. Queued
 * handlers run only when ProcessQueue is called, and in the order they were queued. A throwing
 * handler leaves the rest of the batch to run. OnTick completes and drops only timers whose
 * completion time has passed, and reports them through TimerEvent once the queue is processed. The
 * Framework collection stops these tests from running alongside the TCP tests, which pump the same
 * handler instance.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Time;
using Xunit;

namespace Darkzone.Tests.Framework
{
	[Collection("Framework")]
	public class MessagingAndTimerTests
	{
		[Fact]
		public void InvokedHandlersRunWhenTheQueueIsProcessed()
		{
			List<object> senders = new List<object>();
			EventHandler handler = (s, e) => senders.Add(s);

			Assert.True(MessageQueue.Invoke(handler, "first"));
			Assert.True(MessageQueue.Invoke(handler, "second", EventArgs.Empty));
			// A null handler is refused and queues nothing, so only two senders are expected.
			Assert.False(MessageQueue.Invoke(null, "nobody listens"));
			Assert.Empty(senders);

			MessageHandler.Instance().ProcessQueue();
			Assert.Equal(new object[] { "first", "second" }, senders);
		}

		[Fact]
		public void AFailingHandlerDoesNotStopTheRestOfTheBatch()
		{
			bool ran = false;
			MessageQueue.Invoke((s, e) => { throw new InvalidOperationException("handler fault"); });
			MessageQueue.Invoke((s, e) => ran = true);

			MessageHandler.Instance().ProcessQueue();
			Assert.True(ran);
		}

		[Fact]
		public void OnTickCompletesTheDueTimersOnly()
		{
			long now = TimerManager.GetServerTimeSeconds();
			// One timer is a second past due and one is an hour ahead, both set against the
			// manager's own server time, so the outcome does not depend on the exact clock value.
			TestTimer due = new TestTimer(now - 1);
			TestTimer later = new TestTimer(now + 3600);
			List<TimerEventArgs> events = new List<TimerEventArgs>();
			EventHandler listener = (s, e) => events.Add((TimerEventArgs)e);
			TimerManager manager = TimerManager.Instance();
			manager.TimerEvent += listener;
			try
			{
				TimerManager.AddTimer(due);
				TimerManager.AddTimer(later);
				manager.OnTick();
				MessageHandler.Instance().ProcessQueue();

				Assert.True(due.IsCompleted());
				Assert.False(later.IsCompleted());
				Assert.DoesNotContain(due, manager.GetTimers());
				Assert.Contains(later, manager.GetTimers());
				Assert.Contains(events, e => e.timer == due && e.eventType == TimerEventType.Finished);
			}
			finally
			{
				// The manager is a shared instance, so the listener and both timers are removed
				// even when an assertion fails.
				manager.TimerEvent -= listener;
				TimerManager.RemoveTimer(due);
				TimerManager.RemoveTimer(later);
			}
		}

		private class TestTimer : ITimer
		{
			private readonly long completionTime;
			private bool completed;

			public TestTimer(long completionTime) { this.completionTime = completionTime; }

			public long GetCompletionTime() { return completionTime; }
			public void Boost(long seconds) { }
			public void Complete() { completed = true; }
			/// <summary>
			/// Completes once the given server time reaches the completion time; a time exactly
			/// equal to it counts as due.
			/// </summary>
			public void CheckComplete(long serverTimeSeconds) { if (serverTimeSeconds >= completionTime) Complete(); }
			public void RequestAllianceHelp() { }
			public bool IsBoostingAllowed() { return false; }
			public bool IsAllianceHelpAllowed() { return false; }
			public bool IsCompleted() { return completed; }
		}
	}
}
