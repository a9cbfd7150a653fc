// Part of the stand-in for the Unity engine: the old web request class and its form, done for real
// over UnityWebRequest.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly UnityWebRequest m_Request;

		public WWW(string url)
		{
			m_Request = UnityWebRequest.Get(url);
			m_Request.SendWebRequest();
		}

		public WWW(string url, WWWForm form)
		{
			m_Request = UnityWebRequest.Post(url, form);
			m_Request.SendWebRequest();
		}

		public string url => m_Request.url;
		public bool isDone => m_Request.isDone;
		/// <summary>
		/// Like the request it wraps, progress jumps from 0 to 1 when done rather than rising as
		/// Unity's does.
		/// </summary>
		public float progress => m_Request.downloadProgress;
		public string error => !isDone ? null : m_Request.error;
		public byte[] bytes => isDone ? m_Request.downloadHandler.data ?? new byte[0] : new byte[0];
		public string text => isDone ? m_Request.downloadHandler.text ?? "" : "";
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public override bool keepWaiting => !isDone;

		public void Dispose() => m_Request.Dispose();
	}

	public class WWWForm
	{
		readonly StringBuilder m_Body = new StringBuilder();

		public void AddField(string fieldName, string value) =>
			m_Body.Append(m_Body.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

		public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
		public byte[] data => Encoding.UTF8.GetBytes(m_Body.ToString());
	}
}
