/*
 * Holds one HTTP request's address, optional body and timeout. HandleResponse wraps the response
 * in HttpEventArgs and passes it with ResponseEvent to MessageQueue.Invoke.
 */
using System;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientFramework.Threading.Messaging;

namespace BelsaNex.ClientFramework.Net.Http.Common {
	public class HttpRequestData {
		#region Constants

		/// <summary>
		/// The two shorter constructors chain to the three-argument one with this timeout; the
		/// one-argument form also passes null postData.
		/// </summary>
		private static readonly int DefaultNetworkTimeout = 10000;

		#endregion

		public readonly string uri;
		public readonly byte[] postData;
		public readonly int timeout;

		public event EventHandler ResponseEvent;

		public HttpRequestData (string uri) : this(uri, null, DefaultNetworkTimeout) {}
		public HttpRequestData (string uri, byte[] postData) : this(uri, postData, DefaultNetworkTimeout) {}
		public HttpRequestData (string uri, byte[] postData, int timeout) {
			this.uri = uri;
			this.postData = postData;
			this.timeout = timeout;
		}

		public void HandleResponse(HttpResponse response) {
			MessageQueue.Invoke (ResponseEvent, this, new HttpEventArgs (response));
		}
		
		/// <summary>
		/// A new Uri is parsed on every call, so a malformed or null uri throws here, not in the
		/// constructor.
		/// </summary>
		public Uri GetUri() {
			return new Uri(uri);
		}
	}
}
