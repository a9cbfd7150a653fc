// Stand-in for the game's server (not the real server): the JSON helpers the command modules share, reading
// and changing the player's state and the game data as LitJson holds them.
using LitJson;

namespace GameServerStandIn
{
	public static class JsonFields
	{
		public static JsonData Field(JsonData data, string key)
		{
			return data != null && data.IsObject && data.ContainsKey(key) ? data[key] : null;
		}

		public static JsonData List(JsonData data, string key)
		{
			JsonData list = Field(data, key);
			if (list == null || !list.IsArray)
			{
				list = Array();
				if (data != null && data.IsObject)
					data[key] = list;
			}
			return list;
		}

		public static JsonData Array()
		{
			JsonData array = new JsonData();
			array.SetJsonType(JsonType.Array);
			return array;
		}

		public static JsonData Find(JsonData list, string subtype)
		{
			foreach (JsonData entry in list)
				if (Str(entry, "subtype") == subtype)
					return entry;
			return null;
		}

		public static long Quantity(JsonData list, string subtype)
		{
			long quantity = 0;
			foreach (JsonData entry in list)
				if (Str(entry, "subtype") == subtype)
					quantity += Long(entry, "quantity");
			return quantity;
		}

		public static void Remove(JsonData list, JsonData entry)
		{
			JsonData kept = Array();
			foreach (JsonData e in list)
				if (!ReferenceEquals(e, entry))
					kept.Add(e);
			list.Clear();
			foreach (JsonData e in kept)
				list.Add(e);
		}

		public static string Str(JsonData data, string key)
		{
			JsonData value = Field(data, key);
			return value != null && value.IsString ? (string)value : null;
		}

		public static long Long(JsonData data, string key)
		{
			JsonData value = Field(data, key);
			if (value == null)
				return 0;
			if (value.IsLong)
				return (long)value;
			if (value.IsInt)
				return (int)value;
			if (value.IsDouble)
				return (long)(double)value;
			long parsed;
			return value.IsString && long.TryParse((string)value, out parsed) ? parsed : 0;
		}

		public static int Int(JsonData data, string key)
		{
			return (int)Long(data, key);
		}

		public static bool Bool(JsonData data, string key)
		{
			JsonData value = Field(data, key);
			return value != null && value.IsBoolean && (bool)value;
		}
	}
}
