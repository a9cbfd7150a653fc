using System.Collections;
using UnityEngine;

namespace MeltaTro.Analytics
{
	/// <summary>
	/// The analytics state of this install: the store platform that sales are offered for, and
	/// whether the first session has been tracked.
	/// </summary>
	public class AnalyticsManager
	{
		public static readonly AnalyticsManager instance = new AnalyticsManager();

		public const string FirstSessionPrefKey = "AnalyticsFirstSessionTracked";

		/// <summary>
		/// "android", "ios", "uwp", "facebook" (the web build) or "standalone".
		/// </summary>
		public static string platform = GetPlatform(Application.platform);

		/// <summary>
		/// Marks the first session of this install once, at the end of the frame it starts in.
		/// </summary>
		public IEnumerator FirstSessionTracker()
		{
			yield return UnityUtils.WaitEndOfFrame;
			if (PlayerPrefs.GetInt(FirstSessionPrefKey, 0) == 0)
			{
				PlayerPrefs.SetInt(FirstSessionPrefKey, 1);
				PlayerPrefs.Save();
			}
		}

		private static string GetPlatform(RuntimePlatform runtimePlatform)
		{
			switch (runtimePlatform)
			{
				case RuntimePlatform.Android:
					return "android";
				case RuntimePlatform.IPhonePlayer:
					return "ios";
				case RuntimePlatform.WSAPlayerX86:
				case RuntimePlatform.WSAPlayerX64:
				case RuntimePlatform.WSAPlayerARM:
					return "uwp";
				case RuntimePlatform.WebGLPlayer:
					return "facebook";
				default:
					return "standalone";
			}
		}
	}
}
