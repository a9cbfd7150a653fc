// Part of the stand-in for the Unity engine: the screen (a fixed size that settings may give;
// nothing is shown).
using System;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
	}

	public static class Screen
	{
		static int s_Width = Setting("UNITY_SCREEN_WIDTH", 1280);
		static int s_Height = Setting("UNITY_SCREEN_HEIGHT", 720);

		static int Setting(string name, int fallback) =>
			int.TryParse(Environment.GetEnvironmentVariable(name), out int v) && v > 0 ? v : fallback;

		public static int width => s_Width;
		public static int height => s_Height;
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		/// <summary>
		/// Always 60 Hz here, where Unity reports the display's own rate.
		/// </summary>
		public static Resolution currentResolution => new Resolution { width = s_Width, height = s_Height, refreshRate = 60 };
		public static Resolution[] resolutions => new[] { currentResolution };

		/// <summary>
		/// Applies at once, unlike Unity, which waits for the frame's end.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
			fullScreen = fullscreen;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
