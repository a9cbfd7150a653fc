/*
 * Defines a client action that is checked, run locally, then sent to the server as a queued
 * command. Execute calls Validate, then OnExecute, then NotifyServer in that order, and stops at
 * the first false. When the server answers, the command's failure and success callbacks run the
 * virtual hooks first. They then raise the public events on the message queue, with a
 * TaskEventArgs that carries this task.
 */
using System;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Core;

namespace BelsaNex.ClientUnity.Data.Task
{
	public class TaskEventArgs : EventArgs
	{
		public readonly BaseTask task;

		public TaskEventArgs ( BaseTask task )
		{
			this.task = task;
		}
	}

	public abstract class BaseTask
	{
		protected abstract bool OnExecute ();
		public abstract bool Validate ();
		protected abstract NetCommand CreateNetCommand ();

		public event EventHandler RequestFailedEvent;
		public event EventHandler RequestReceivedEvent;

		public BaseTask (){}

		public bool Execute ()
		{
			if (!Validate())
			{
				FrameworkLogger.Message("Failed validation: " + GetType());
				return false;
			}

			if (!OnExecute())
			{
				FrameworkLogger.Message("Failed execute: " + GetType());
				return false;
			}

			NotifyServer();
			return true;
		}

		protected void NotifyServer ()
		{
			var command = CreateNetCommand();
			// A null command means the task has no server part. Execute still returns true, and
			// neither request event will ever fire for this run.
			if (command == null)
			{
				FrameworkLogger.Warning("Client side only command: " + this);
				return;
			}

			GameClient.GetManager().GetNetworkHandler().commandHandler.QueueCommand(command);
			command.ResponseFailed += RequestFailed;
			command.ResponseReceived += RequestReceived;
		}

		protected void RequestFailed ( object sender, EventArgs e )
		{
			// A callback whose sender is not a NetCommandRequest is dropped, so neither the hook
			// nor RequestFailedEvent runs.
			var request = sender as NetCommandRequest;
			if (request == null)
			{
				return;
			}
			
			OnRequestFailed(request);
			MessageQueue.Invoke(RequestFailedEvent, sender, new TaskEventArgs(this));
		}
		
		protected void RequestReceived ( object sender, EventArgs e )
		{
			// Same sender check as RequestFailed: without a NetCommandRequest, OnRequestReceived
			// and RequestReceivedEvent are skipped.
			var request = sender as NetCommandRequest;
			if (request == null)
			{
				return;
			}
			
			OnRequestReceived(request);
			MessageQueue.Invoke(RequestReceivedEvent, sender, new TaskEventArgs(this));
		}

		/// <summary>
		/// The default hook only logs. It tells apart errors that ErrorUtils counts as retryable
		/// from final failures, and subclasses may override it to react further.
		/// </summary>
		protected virtual void OnRequestFailed ( NetCommandRequest request )
		{
			if (ErrorUtils.IsRetryError(request.Error))
			{
				FrameworkLogger.Message("Retry request: " + request.GetTcpCommandCall());
			}
			else
			{
				FrameworkLogger.Message("Request failed: " + request.GetTcpCommandCall());
			}
		}
		
		protected virtual void OnRequestReceived ( NetCommandRequest request )
		{
		}
	}
}
