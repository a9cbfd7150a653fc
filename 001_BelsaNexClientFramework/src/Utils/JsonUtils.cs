using System;
using System.IO;
using BelsaNex.ClientFramework.Log;
using LitJson;

namespace BelsaNex.ClientFramework.Utils
{
	/// <summary>
	/// Parses JSON text; null comes back for empty or malformed text instead of an exception.
	/// </summary>
	public static class JsonUtils
	{
		public static JsonData ConvertToJsonData(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			return ConvertToJsonDataReader(new StringReader(text));
		}

		public static JsonData ConvertToJsonDataReader(TextReader textReader)
		{
			if (textReader == null)
				return null;
			try
			{
				return JsonMapper.ToObject(new JsonReader(textReader));
			}
			catch (Exception e)
			{
				FrameworkLogger.Warning("Invalid JSON: " + e.Message);
				return null;
			}
		}
	}
}
