/*
 * Runs a fixed list of tasks in turn, starting each one only when the server has answered the one
 * before. currentTaskIndex is the shared cursor: a received reply moves it on and starts the next
 * task, and going past the end raises CompleteEvent. A failure either stops the chain with
 * FailedEvent or, when allowFailures is set, skips to the next task. Retryable request errors
 * leave the chain waiting on the same task.
 */
using System;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Utils;

namespace BelsaNex.ClientUnity.Data.Task
{
	public class TaskChain
	{
		private readonly bool allowFailures;
		private readonly BaseTask[] tasks;
		private BaseTask currentTask;
		private int currentTaskIndex;

		public event EventHandler TaskRequestFailedEvent;
		public event EventHandler TaskRequestReceivedEvent;
		public event EventHandler CompleteEvent;
		public event EventHandler FailedEvent;

		public TaskChain ( bool allowFailures, params BaseTask[] tasks )
		{
			this.allowFailures = allowFailures;
			this.tasks = tasks;
			this.currentTaskIndex = 0;
		}

		public bool Execute ()
		{
			return ExecuteNext();
		}

		private bool ExecuteNext ()
		{
			// An empty task list completes at once on Execute and returns true.
			if (currentTaskIndex >= tasks.Length)
			{
				Complete();
				return true;
			}

			currentTask = tasks[currentTaskIndex];
			currentTask.RequestReceivedEvent += OnTaskReceivedEvent;
			currentTask.RequestFailedEvent += OnTaskFailedEvent;
			// With allowFailures a local failure moves the chain on at once, since no server reply
			// will come.
			if (!currentTask.Execute())
			{
				if (!allowFailures)
				{
					// When this is reached from Execute, the caller gets only false and no
					// FailedEvent. When it is reached from OnTaskReceivedEvent, the false return
					// there raises Failed.
					return false;
				}
				currentTaskIndex++;
				return ExecuteNext();
			}

			return true;
		}

		private void Complete ()
		{
			MessageQueue.Invoke(CompleteEvent, this);
		}
		
		private void Failed ()
		{
			MessageQueue.Invoke(FailedEvent, this);
		}

		private void OnTaskReceivedEvent ( object sender, EventArgs e )
		{
			currentTaskIndex++;
			bool started = ExecuteNext();
			MessageQueue.Invoke(TaskRequestReceivedEvent, sender, e);
			if (!started)
			{
				Failed();
			}
		}

		private void OnTaskFailedEvent ( object sender, EventArgs e )
		{
			MessageQueue.Invoke(TaskRequestFailedEvent, sender, e);
			var request = sender as NetCommandRequest;
			// For a retryable error the index stays put and the same task remains current, so its
			// later reply can still move the chain on.
			if (request != null && ErrorUtils.IsRetryError(request.Error))
			{
				return;
			}
			if (allowFailures)
			{
				currentTaskIndex++;
				ExecuteNext();
				return;
			}

			Failed();
		}
	}
}
