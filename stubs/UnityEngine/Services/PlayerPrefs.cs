// Part of the stand-in for the Unity engine: player preferences, kept in a file (PlayerPrefs.json)
// under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		/// <summary>
		/// Any thread may use the prefs here under this lock, unlike Unity, which throws when
		/// PlayerPrefs is called off the main thread.
		/// </summary>
		static readonly object s_Lock = new object();
		static Store s_Store;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Store Prefs
		{
			get
			{
				if (s_Store == null)
					s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return s_Store;
			}
		}

		static void Set<T>(Dictionary<string, T> into, string key, T value)
		{
			lock (s_Lock)
			{
				Prefs.Ints.Remove(key);
				Prefs.Floats.Remove(key);
				Prefs.Strings.Remove(key);
				into[key] = value;
			}
		}

		static T Get<T>(System.Func<Store, Dictionary<string, T>> from, string key, T defaultValue)
		{
			lock (s_Lock)
				return from(Prefs).TryGetValue(key, out T v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { lock (s_Lock) Set(Prefs.Ints, key, value); }
		public static void SetFloat(string key, float value) { lock (s_Lock) Set(Prefs.Floats, key, value); }
		public static void SetString(string key, string value) { lock (s_Lock) Set(Prefs.Strings, key, value); }
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Get(s => s.Ints, key, defaultValue);
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => Get(s => s.Floats, key, defaultValue);
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Get(s => s.Strings, key, defaultValue);

		public static bool HasKey(string key)
		{
			lock (s_Lock)
				return Prefs.Ints.ContainsKey(key) || Prefs.Floats.ContainsKey(key) || Prefs.Strings.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			lock (s_Lock)
			{
				Prefs.Ints.Remove(key);
				Prefs.Floats.Remove(key);
				Prefs.Strings.Remove(key);
			}
		}

		public static void Save()
		{
			lock (s_Lock)
				if (s_Store != null)
					File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Store));
		}

		// the host's Shutdown: what is set is written, as Unity writes it on quit, and read anew next time
		internal static void Reset()
		{
			lock (s_Lock)
			{
				Save();
				s_Store = null;
			}
		}
	}
}
