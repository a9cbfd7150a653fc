// Part of the stand-in for the Unity engine: the application (paths from settings, the platform the
// stand-in runs on, quitting ends the host's frame loop).
using System;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Application
	{
		static string Folder(string setting, string fallback)
		{
			string path = Environment.GetEnvironmentVariable(setting);
			if (string.IsNullOrEmpty(path))
				path = Path.Combine(Path.GetTempPath(), "unity-standin", fallback);
			Directory.CreateDirectory(path);
			return path.Replace('\\', '/');
		}

		// UNITY_PERSISTENT_DATA_PATH (default: a folder under the temp folder)
		public static string persistentDataPath => Folder("UNITY_PERSISTENT_DATA_PATH", "persistent");
		// UNITY_STREAMING_ASSETS_PATH (default: a folder under the temp folder)
		public static string streamingAssetsPath => Folder("UNITY_STREAMING_ASSETS_PATH", "streaming");

		// UNITY_PLATFORM names a RuntimePlatform; by default the system the stand-in runs on
		public static RuntimePlatform platform
		{
			get
			{
				if (Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p))
					return p;
				if (OperatingSystem.IsWindows())
					return RuntimePlatform.WindowsPlayer;
				return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		// UNITY_APP_VERSION (the bundle version of the build; default 1.0)
		public static string version => Environment.GetEnvironmentVariable("UNITY_APP_VERSION") ?? "1.0";

		public static SystemLanguage systemLanguage
		{
			get
			{
				string english = CultureInfo.CurrentUICulture.EnglishName;
				foreach (SystemLanguage l in Enum.GetValues(typeof(SystemLanguage)))
					if (english.StartsWith(l.ToString(), StringComparison.Ordinal))
						return l;
				return CultureInfo.CurrentUICulture.Name == "" ? SystemLanguage.English : SystemLanguage.Unknown;
			}
		}

		public static NetworkReachability internetReachability =>
			NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

		// no browser is opened: the address is logged
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

		public static void Quit() => Host.RequestQuit();
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17,
		WSAPlayerX86 = 18,
		WSAPlayerX64 = 19,
		WSAPlayerARM = 20
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
		ChineseTraditional, Unknown
	}
}
