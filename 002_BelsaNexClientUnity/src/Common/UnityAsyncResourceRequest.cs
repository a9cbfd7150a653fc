using System;
using UnityEngine;

namespace BelsaNex.ClientUnity.Common
{
	/// <summary>
	/// Loads one resource through Resources.LoadAsync; Tick starts the load, then reports true and
	/// hands the asset to the callback once it is done.
	/// </summary>
	public class UnityAsyncResourceRequest<T> : IUnityAsyncResourceRequest where T : UnityEngine.Object
	{
		private readonly string fileName;
		private readonly Action<T> resourceLoadedEvent;
		private ResourceRequest request;
		private bool loaded;

		public UnityAsyncResourceRequest(string fileName, Action<T> resourceLoadedEvent)
		{
			this.fileName = fileName;
			this.resourceLoadedEvent = resourceLoadedEvent;
		}

		public bool IsLoading()
		{
			return request != null && !loaded;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void LoadAsync()
		{
			if (request == null)
			{
				request = Resources.LoadAsync<T>(fileName);
			}
		}

		public bool Tick()
		{
			LoadAsync();
			if (!request.isDone)
			{
				return false;
			}

			Complete();
			return true;
		}

		public void Complete()
		{
			if (loaded)
			{
				return;
			}

			loaded = true;
			if (resourceLoadedEvent != null)
			{
				resourceLoadedEvent(request != null ? request.asset as T : null);
			}
		}
	}
}
