using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Http;
using BelsaNex.ClientFramework.Net.Http.Common;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sends the framework's HTTP requests with Unity's web requests. Requests may be queued from any
/// thread; they are started on the main thread in Update, and a request with post data is a form
/// POST, one without a GET.
/// </summary>
public class UnityHttpHandler : MonoBehaviour, IHttpHandler
{
	private readonly Queue<HttpRequestData> queue = new Queue<HttpRequestData>();
	private bool disposed;

	public void QueueHttpRequest(HttpRequestData requestData)
	{
		lock (queue)
		{
			if (!disposed)
			{
				queue.Enqueue(requestData);
			}
		}
	}

	public void Update()
	{
		lock (queue)
		{
			while (queue.Count > 0)
			{
				StartCoroutine(Send(queue.Dequeue()));
			}
		}
	}

	private IEnumerator Send(HttpRequestData requestData)
	{
		UnityWebRequest request;
		if (requestData.postData != null)
		{
			request = new UnityWebRequest(requestData.uri, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(requestData.postData));
			request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
		}
		else
		{
			request = UnityWebRequest.Get(requestData.uri);
		}
		request.timeout = requestData.timeout / 1000;

		using (request)
		{
			yield return request.SendWebRequest();

			if (disposed)
			{
				requestData.HandleResponse(HttpResponse.Cancelled);
			}
			else if (request.isNetworkError || request.isHttpError)
			{
				requestData.HandleResponse(new HttpResponse(request.error == "Request timeout" ? NetworkResult.TimedOut : NetworkResult.Error, null, request.error));
			}
			else
			{
				requestData.HandleResponse(new HttpResponse(NetworkResult.Success, request.downloadHandler.data));
			}
		}
	}

	public void Dispose()
	{
		lock (queue)
		{
			disposed = true;
			queue.Clear();
		}
		StopAllCoroutines();
	}
}
