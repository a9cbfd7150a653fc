/*
 * Queues resource requests and polls them from one coroutine every 0.1 seconds, dropping each
 * request once its Tick returns true. The loadingResources flag keeps a second coroutine from
 * starting while one is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BelsaNex.ClientUnity.Common
{
	public class UnityAsyncResourceLoader : MonoBehaviour
	{
		private List<IUnityAsyncResourceRequest> resourceRequests =
			new List<IUnityAsyncResourceRequest>();
		private WaitForSeconds resourceDelay =
			new WaitForSeconds(0.1f);
		private bool loadingResources;

		public bool IsLoadingResources()
		{
			return loadingResources;
		}

		private void OnEnable()
		{
			// Requests still queued when the component was disabled start loading again here.
			if (!loadingResources && resourceRequests.Count > 0)
				StartCoroutine(LoadResources());
		}

		private void OnDisable()
		{
			// The flag is also cleared here, so the next enable or request can start a new
			// coroutine.
			StopAllCoroutines();
			loadingResources = false;
		}

		public void LoadResourceAsync<T>(string fileName, Action<T> resourceLoadedEvent)
			where T : UnityEngine.Object
		{
			resourceRequests.Add(new UnityAsyncResourceRequest<T>(fileName, resourceLoadedEvent));

			if (!loadingResources)
				StartCoroutine(LoadResources());
		}

		private IEnumerator LoadResources()
		{
			loadingResources = true;
			try
			{
				while (resourceRequests.Count > 0)
				{
					// Walking backward lets RemoveAt drop finished requests without skipping the
					// next one.
					for (int i = resourceRequests.Count - 1; i >= 0; i--)
					{
						IUnityAsyncResourceRequest value = resourceRequests[i];
						if (value.Tick())
							resourceRequests.RemoveAt(i);
					}
					yield return resourceDelay;
				}
			}
			finally
			{
				loadingResources = false;
			}
		}
	}
}
