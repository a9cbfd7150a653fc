using System;
using System.Collections.Generic;
using System.Threading;
using BelsaNex.ClientFramework.Log;

namespace BelsaNex.ClientFramework.Threading.ThreadPool
{
	/// <summary>
	/// A fixed number of background threads that run queued tasks in the order they were added.
	/// Dispose cancels the waiting tasks and ends the threads.
	/// </summary>
	public class SimpleThreadPool : IDisposable
	{
		private readonly Queue<IBaseThreadedTask> queue = new Queue<IBaseThreadedTask>();
		private readonly Thread[] threads;
		private bool disposed;

		public SimpleThreadPool(int threadCount)
		{
			threads = new Thread[Math.Max(1, threadCount)];
			for (int i = 0; i < threads.Length; i++)
			{
				threads[i] = new Thread(Run);
				threads[i].IsBackground = true;
				threads[i].Start();
			}
		}

		public void Add(IBaseThreadedTask task)
		{
			lock (queue)
			{
				if (disposed)
				{
					task.Cancel();
					return;
				}
				queue.Enqueue(task);
				Monitor.Pulse(queue);
			}
		}

		/// <summary>
		/// The number of tasks waiting for a thread.
		/// </summary>
		public int Count()
		{
			lock (queue)
			{
				return queue.Count;
			}
		}

		private void Run()
		{
			while (true)
			{
				IBaseThreadedTask task;
				lock (queue)
				{
					while (queue.Count == 0 && !disposed)
						Monitor.Wait(queue);
					if (disposed)
						return;
					task = queue.Dequeue();
				}
				try
				{
					task.Run();
				}
				catch (Exception e)
				{
					FrameworkLogger.Exception(e);
				}
			}
		}

		public void Dispose()
		{
			IBaseThreadedTask[] waiting;
			lock (queue)
			{
				if (disposed)
					return;
				disposed = true;
				waiting = queue.ToArray();
				queue.Clear();
				Monitor.PulseAll(queue);
			}
			for (int i = 0; i < waiting.Length; i++)
				waiting[i].Cancel();
		}
	}
}
