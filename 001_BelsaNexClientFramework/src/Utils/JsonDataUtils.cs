using System;
using System.Globalization;
using BelsaNex.ClientFramework.Log;

namespace LitJson
{
	/// <summary>
	/// Null-safe reads of JsonData: a missing key, a null value or a value of another type gives
	/// null, 0 or false, reported as a warning when warnIfInvalid is set. Numbers are converted
	/// between int, long and double, and numeric strings are parsed.
	/// </summary>
	public static class JsonDataUtils
	{
		public static JsonData Get(this JsonData data, string key)
		{
			if (data == null || !data.IsObject || key == null || !data.ContainsKey(key))
				return null;
			return data[key];
		}

		public static string GetPropertyString(this JsonData data, string key)
		{
			return data.Get(key).GetString(false);
		}

		public static string GetString(this JsonData data, bool warnIfInvalid = true)
		{
			if (data != null)
			{
				if (data.IsString)
					return (string)data;
				if (data.IsInt || data.IsLong || data.IsBoolean)
					return data.ToString();
				if (data.IsDouble)
					return ((double)data).ToString(CultureInfo.InvariantCulture);
			}
			Invalid(data, "string", warnIfInvalid);
			return null;
		}

		public static int GetInt(this JsonData data, bool warnIfInvalid = true)
		{
			return (int)data.GetLong(warnIfInvalid);
		}

		public static long GetLong(this JsonData data, bool warnIfInvalid = true)
		{
			if (data != null)
			{
				if (data.IsInt)
					return (int)data;
				if (data.IsLong)
					return (long)data;
				if (data.IsDouble)
					return (long)(double)data;
				long value;
				if (data.IsString && long.TryParse((string)data, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
					return value;
			}
			Invalid(data, "long", warnIfInvalid);
			return 0L;
		}

		public static double GetDouble(this JsonData data)
		{
			if (data != null)
			{
				if (data.IsDouble)
					return (double)data;
				if (data.IsInt || data.IsLong)
					return data.GetLong();
				double value;
				if (data.IsString && double.TryParse((string)data, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
					return value;
			}
			Invalid(data, "double", true);
			return 0d;
		}

		public static float GetFloat(this JsonData data)
		{
			return (float)data.GetDouble();
		}

		/// <summary>
		/// Numbers count as true when not 0, strings when "true" or "1".
		/// </summary>
		public static bool GetBoolean(this JsonData data)
		{
			if (data != null)
			{
				if (data.IsBoolean)
					return (bool)data;
				if (data.IsInt || data.IsLong || data.IsDouble)
					return data.GetDouble() != 0d;
				if (data.IsString)
					return "true".Equals((string)data, StringComparison.OrdinalIgnoreCase) || "1".Equals((string)data);
			}
			Invalid(data, "boolean", true);
			return false;
		}

		private static void Invalid(JsonData data, string type, bool warn)
		{
			if (warn)
				FrameworkLogger.Warning("Expected a JSON " + type + " but got " + (data == null ? "null" : data.ToJson()));
		}
	}
}
