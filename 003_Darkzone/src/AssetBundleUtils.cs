using UnityEngine;

/// <summary>
/// This is collection of common util functions for platform and bundle names
/// </summary>
public class AssetBundleUtils
{
	/// <summary>
	/// Returns platform name for current platform
	/// </summary>
	public static string GetPlatformName()
	{
		return GetPlatformForAssetBundles(Application.platform);
	}

	/// <summary>
	/// Returns platform name for asset bundle
	/// </summary>
	public static string GetPlatformForAssetBundles(RuntimePlatform platform)
	{
		// These names have to match the platform folder names used for asset bundles.
		switch (platform) {
			case RuntimePlatform.Android:
				return "Android";
			case RuntimePlatform.IPhonePlayer:
				return "iOS";
			case RuntimePlatform.WebGLPlayer:
				return "WebGL";
			case RuntimePlatform.WindowsPlayer:
				return "Windows";
			case RuntimePlatform.WSAPlayerX86:
			case RuntimePlatform.WSAPlayerX64:
				return "WSAPlayer";
			case RuntimePlatform.OSXPlayer:
				return "OSX";
			// Any platform not listed, the editor included, uses the Windows bundles.
			default:
				return "Windows";
		}
	}
}
