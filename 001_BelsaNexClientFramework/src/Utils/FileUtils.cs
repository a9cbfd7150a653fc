using System;
using System.IO;
using System.Text;
using BelsaNex.ClientFramework.Log;

namespace BelsaNex.ClientFramework.Utils
{
	/// <summary>
	/// Text is UTF-8 throughout. The read methods return null when the file cannot be read.
	/// </summary>
	public static class FileUtils
	{
		public static byte[] GetBytes(string text)
		{
			if (text == null)
				return null;
			return Encoding.UTF8.GetBytes(text);
		}

		public static string GetString(byte[] data)
		{
			if (data == null)
				return null;
			return GetString(data, 0, data.Length);
		}

		public static string GetString(byte[] data, int offset, int count)
		{
			if (data == null)
				return null;
			return Encoding.UTF8.GetString(data, offset, count);
		}

		public static string ReadTextFile(string path)
		{
			byte[] data = ReadFile(path);
			if (data == null)
				return null;
			using (StreamReader reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
			{
				return reader.ReadToEnd();
			}
		}

		public static byte[] ReadFile(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
				return null;
			try
			{
				return File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				FrameworkLogger.Exception(e);
				return null;
			}
		}

		/// <summary>
		/// Creates the folder of path when it is missing. Returns false when the file cannot be written.
		/// </summary>
		public static bool Save(byte[] data, string path)
		{
			try
			{
				string directory = Path.GetDirectoryName(path);
				if (!string.IsNullOrEmpty(directory))
					Directory.CreateDirectory(directory);
				File.WriteAllBytes(path, data ?? new byte[0]);
				return true;
			}
			catch (Exception e)
			{
				FrameworkLogger.Exception(e);
				return false;
			}
		}

		/// <summary>
		/// Null for a null, empty or malformed absolute URI.
		/// </summary>
		public static Uri GetSafeUri(string uri)
		{
			Uri result;
			if (string.IsNullOrEmpty(uri) || !Uri.TryCreate(uri, UriKind.Absolute, out result))
				return null;
			return result;
		}

		/// <summary>
		/// Everything up to and including the last '/', e.g. "http://h/lang/en.gz" gives "http://h/lang/".
		/// </summary>
		public static string GetDirectoryFromUri(string uri)
		{
			if (string.IsNullOrEmpty(uri))
				return null;
			int pos = uri.LastIndexOf('/');
			if (pos < 0)
				return null;
			return uri.Substring(0, pos + 1);
		}

		/// <summary>
		/// The last path segment of the URI, without its query; null when there is none.
		/// </summary>
		public static string GetFileNameFromUriString(string uri)
		{
			Uri safeUri = GetSafeUri(uri);
			string path = safeUri != null ? safeUri.AbsolutePath : uri;
			if (string.IsNullOrEmpty(path))
				return null;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			return name.Length > 0 ? name : null;
		}

		public static string StripExtension(string fileName)
		{
			if (fileName == null)
				return null;
			int pos = fileName.LastIndexOf('.');
			return pos > 0 ? fileName.Substring(0, pos) : fileName;
		}
	}
}
