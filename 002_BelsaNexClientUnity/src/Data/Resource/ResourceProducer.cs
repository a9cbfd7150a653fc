/*
 * Runs a repeating timer. On each tick it passes two calls to MessageQueue.Invoke: first one that
 * asks every registered generator to produce resources, then ResourceProductionEvent. Start
 * creates the timer only once, AddGenerator and RemoveGenerator edit the shared generator list,
 * and Dispose stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data.Utils;

namespace BelsaNex.ClientUnity.Data.Resource
{
	public class ResourceProducer : IDisposable
	{
		private const int resourceTickMs = 60000;
		
		public event EventHandler ResourceProductionEvent;
		
		private Timer timer;
		private List<IResourceGenerator> generators;
		private bool disposed;
		
		public ResourceProducer()
		{
			generators = new List<IResourceGenerator>();
		}
		
		public void Start()
		{
			if (timer == null)
			{
				// The first tick comes after the offset from TimeUtils, which is in seconds and is
				// scaled here to milliseconds. Later ticks come every resourceTickMs, which is one
				// minute.
				timer = new Timer(GenerateResources, null, TimeUtils.GetResourceTickOffset() * 1000L, resourceTickMs);
			}
		}
		
		public void AddGenerator(IResourceGenerator generator)
		{
			// Adding the same generator twice has no effect, so it runs once per tick.
			if (!generators.Contains(generator))
			{
				generators.Add(generator);
			}
		}
		
		public void RemoveGenerator(IResourceGenerator generator)
		{
			generators.Remove(generator);
		}
		
		private void GenerateResources(object state)
		{
			MessageQueue.Invoke(new EventHandler(GenerateAll));
			MessageQueue.Invoke(ResourceProductionEvent, this);
		}
		
		private void GenerateAll(object sender, EventArgs e)
		{
			for (int a=0; a<generators.Count; a++)
			{
				generators[a].GenerateResources();
			}
		}
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);			
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
			{
				return;
			}
			
			// The generator list is cleared only on an explicit Dispose; the finalizer path
			// releases just the timer.
			if (disposing)
			{
				generators.Clear();
			}
			
			if (timer != null)
			{
				timer.Dispose();
				timer = null;
			}
			
			disposed = true;
		}

		~ResourceProducer()
		{
			Dispose(false);
		}
	}
}
