// Stand-in for the game's server (not the real server): reads the form-encoded parameters that the
// client's HttpPostParamBuilder writes ("a=1&b=2", a key repeated for each element of a list).
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
	public class FormParams
	{
		private readonly Dictionary<string, List<string>> values = new Dictionary<string, List<string>>();

		public FormParams(string text)
		{
			if (string.IsNullOrEmpty(text))
				return;
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = Decode(eq < 0 ? pair : pair.Substring(0, eq));
				string value = eq < 0 ? "" : Decode(pair.Substring(eq + 1));
				List<string> list;
				if (!values.TryGetValue(key, out list))
					values[key] = list = new List<string>();
				list.Add(value);
			}
		}

		private static string Decode(string text)
		{
			return Uri.UnescapeDataString(text.Replace('+', ' '));
		}

		public bool Has(string key)
		{
			return values.ContainsKey(key);
		}

		public string Get(string key)
		{
			List<string> list;
			return values.TryGetValue(key, out list) ? list[0] : null;
		}

		public List<string> GetAll(string key)
		{
			List<string> list;
			return values.TryGetValue(key, out list) ? list : new List<string>();
		}
	}
}
