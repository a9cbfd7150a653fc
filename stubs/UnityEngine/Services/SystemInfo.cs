// Part of the stand-in for the Unity engine: the device the program runs on.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel => RuntimeInformation.OSArchitecture + " " + Environment.MachineName;
		public static string operatingSystem => RuntimeInformation.OSDescription;
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));

		// UNITY_DEVICE_ID, else an id made once and kept under the persistent data path
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = Environment.GetEnvironmentVariable("UNITY_DEVICE_ID");
				if (!string.IsNullOrEmpty(id))
					return id;
				string file = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(file))
					File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}

		// a desktop graphics device: the DXT formats and the plain ones, none of the mobile ones
		public static bool SupportsTextureFormat(TextureFormat format)
		{
			string name = format.ToString();
			return !(name.StartsWith("PVRTC") || name.StartsWith("ETC") || name.StartsWith("ASTC") || name.StartsWith("ATC"));
		}
	}
}
