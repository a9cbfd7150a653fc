/*
 * Carries an HttpResponse through EventArgs-typed events and turns the response body back into
 * text.
 */
using System;
using BelsaNex.ClientFramework.Utils;

namespace BelsaNex.ClientFramework.Net.Http.Common {
	public class HttpEventArgs : EventArgs {

		public readonly HttpResponse response;

		public HttpEventArgs(HttpResponse response) {
			this.response = response;
		}

		/// <summary>
		/// Returns null if e is not HttpEventArgs or if the response or its Data is null. Otherwise
		/// the bytes go through FileUtils.GetString.
		/// </summary>
		public static string GetText(EventArgs e) {
			HttpEventArgs eventArgs = e as HttpEventArgs;
			if (eventArgs == null) return null;
			HttpResponse response = eventArgs.response;
			if (response == null) {
				return null;
			}
			byte[] data = response.Data;
			if (data == null) {
				return null;
			}
			return FileUtils.GetString(data);
		}
	}
}
