// Part of the stand-in for the Unity engine: web requests, done for real with System.Net.Http on a
// background task; the request's operation is done once the answer is in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET";
		public const string kHttpVerbPOST = "POST";

		static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = Timeout.InfiniteTimeSpan };

		readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>();
		Dictionary<string, string> m_ResponseHeaders;
		CancellationTokenSource m_Cancel;
		UnityWebRequestAsyncOperation m_Operation;
		volatile bool m_IsDone;

		public UnityWebRequest() : this(null, kHttpVerbGET) { }
		public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }
		public UnityWebRequest(string url, string method) : this(url, method, null, null) { }
		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
		{
			this.url = url;
			this.method = method;
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}

		public string url { get; set; }
		public string method { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public int timeout { get; set; }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isDone => m_IsDone;
		public bool isNetworkError { get; private set; }
		public bool isHttpError => responseCode >= 400;
		/// <summary>
		/// Progress here is only 0 before the answer is in and 1 after, while Unity reports
		/// fractions as the body downloads.
		/// </summary>
		public float downloadProgress => m_IsDone ? 1f : 0f;

		public void SetRequestHeader(string name, string value) => m_RequestHeaders[name] = value;

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (m_Operation != null)
				throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
			m_Operation = new UnityWebRequestAsyncOperation(this);
			if (downloadHandler is DownloadHandlerAssetBundle bundle && Caching.TryGet(url, bundle.m_Hash, out byte[] cached))
			{
				responseCode = 200;
				downloadHandler.Receive(cached, url, true);
				Finish();
				return m_Operation;
			}
			m_Cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
			Task.Run(Run);
			return m_Operation;
		}

		async Task Run()
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					byte[] file = File.ReadAllBytes(uri.LocalPath);
					responseCode = 200;
					downloadHandler?.Receive(file, url, true);
					return;
				}
				using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), uri))
				{
					if (uploadHandler != null)
					{
						message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
						if (uploadHandler.contentType != null)
							message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
					}
					foreach (KeyValuePair<string, string> h in m_RequestHeaders)
						if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
						{
							message.Content.Headers.Remove(h.Key);
							message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					using (HttpResponseMessage response = await s_Client.SendAsync(message, m_Cancel.Token))
					{
						Dictionary<string, string> headers = new Dictionary<string, string>();
						foreach (var h in response.Headers)
							headers[h.Key] = string.Join(", ", h.Value);
						foreach (var h in response.Content.Headers)
							headers[h.Key] = string.Join(", ", h.Value);
						m_ResponseHeaders = headers;
						byte[] body = await response.Content.ReadAsByteArrayAsync(m_Cancel.Token);
						responseCode = (long)response.StatusCode;
						if (responseCode >= 400)
							error = "HTTP/" + response.Version.ToString(2) + " " + responseCode + " " + response.ReasonPhrase;
						downloadHandler?.Receive(body, url, responseCode < 400);
					}
				}
			}
			catch (OperationCanceledException)
			{
				isNetworkError = true;
				error = m_Cancel.IsCancellationRequested && timeout > 0 && !m_Aborted ? "Request timeout" : "Request aborted";
			}
			catch (Exception e)
			{
				isNetworkError = true;
				error = e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
			}
			finally
			{
				Finish();
			}
		}

		void Finish()
		{
			m_IsDone = true;
			m_Operation.SetDone();
		}

		volatile bool m_Aborted;

		public void Abort()
		{
			m_Aborted = true;
			m_Cancel?.Cancel();
		}

		public void Dispose()
		{
			if (!m_IsDone)
				Abort();
			// Only the download handler is disposed here; by default Unity disposes the upload
			// handler as well.
			downloadHandler?.Dispose();
		}

		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
			if (formData != null)
			{
				r.uploadHandler = new UploadHandlerRaw(formData.data);
				foreach (KeyValuePair<string, string> h in formData.headers)
					if (h.Key == "Content-Type")
						r.uploadHandler.contentType = h.Value;
					else
						r.SetRequestHeader(h.Key, h.Value);
			}
			return r;
		}
		public static UnityWebRequest GetAssetBundle(string uri) => GetAssetBundle(uri, 0u);
		public static UnityWebRequest GetAssetBundle(string uri, uint crc) =>
			new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null);
		public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc) =>
			new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerAssetBundle(uri, hash, crc), null);
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
		public UnityWebRequest webRequest { get; }
	}

	public static class UnityWebRequestTexture
	{
		public static UnityWebRequest GetTexture(string uri) => GetTexture(uri, false);
		public static UnityWebRequest GetTexture(string uri, bool nonReadable) =>
			new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
	}

	public class DownloadHandler : IDisposable
	{
		volatile byte[] m_Data;

		public byte[] data => m_Data;
		public string text => m_Data == null ? null : System.Text.Encoding.UTF8.GetString(m_Data);
		public bool isDone => m_Data != null;

		internal virtual void Receive(byte[] body, string url, bool ok) { m_Data = body; }

		public virtual void Dispose() { }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public sealed class DownloadHandlerTexture : DownloadHandler
	{
		Texture2D m_Texture;

		public DownloadHandlerTexture() : this(true) { }
		/// <summary>
		/// The readable flag is ignored here; in Unity it decides whether the texture's pixels stay
		/// readable after the download.
		/// </summary>
		public DownloadHandlerTexture(bool readable) { }

		// the image is not decoded: the texture takes the size the image's header gives
		public Texture2D texture
		{
			get
			{
				if (m_Texture == null && data != null)
				{
					m_Texture = new Texture2D(2, 2);
					m_Texture.LoadImage(data);
				}
				return m_Texture;
			}
		}
	}

	public sealed class DownloadHandlerAssetBundle : DownloadHandler
	{
		internal readonly Hash128 m_Hash;
		AssetBundle m_Bundle;
		volatile bool m_Ok;

		/// <summary>
		/// The crc is ignored here, while Unity checks a nonzero crc against the downloaded bundle
		/// and fails the request on a mismatch.
		/// </summary>
		public DownloadHandlerAssetBundle(string url, uint crc) { }
		public DownloadHandlerAssetBundle(string url, Hash128 hash, uint crc) { m_Hash = hash; }

		internal override void Receive(byte[] body, string url, bool ok)
		{
			m_Ok = ok;
			base.Receive(body, url, ok);
			if (ok && m_Hash.isValid)
				Caching.Store(url, m_Hash, body);
		}

		public AssetBundle assetBundle => m_Bundle ?? (m_Ok ? m_Bundle = AssetBundle.LoadFromMemory(data) : null);
	}

	public class UploadHandler : IDisposable
	{
		public byte[] data { get; protected set; }
		public string contentType { get; set; }
		public void Dispose() { }
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { this.data = data; }
	}
}
