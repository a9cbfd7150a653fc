/*
 * Sets up a single persistent object that picks an asset quality level, builds the download URLs
 * for the static and dynamic asset bundles, and registers itself as the game's asset bundle
 * manager once the game manager initialises. The loading chain then drives it through StartState.
 * ManifestDownload decides download permission from network reachability, and BundleDownload
 * starts the manifest coroutines for both bundle types. Those coroutines record their results in
 * two shared lists, which DownloadAndUnpack polls before it marks BundleDownload and
 * AssetUnpacking complete. texturePostfix must be set before the URLs and manifest names are
 * built, because both append it for static bundles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using BelsaNex.ClientUnity.AssetBundles;
using BelsaNex.ClientUnity.Core;

namespace AssetBundles
{
	public class AssetBundleInitialiser : MonoBehaviour, IAssetBundleManager
	{
		/// <summary>
		/// Root prefix of both bundle URLs, used as is by SetBaseDownloadUrl, which calls Contains
		/// on it inside the manager-init callback.
		/// </summary>
		public string baseAssetBundleUrl = null;

		public AssetQuality AssetQuality { get { return assetQuality; } }
		public ManagerState State { get; private set; }
		public DownloadPermission DownloadPermission { get; private set; }
		public event DownloadPermissionConfirmation ReceivedDownloadPermission;
		public event CompletedState CompletedState;
		public static AssetBundleInitialiser Instance { get { return instance; } }
		
		/// <summary>
		/// Thresholds read by GetQualityLevel; the iOS set differs only in its minimum HD
		/// resolution.
		/// </summary>
		private QualityRequirements androidSpecRequirements = new QualityRequirements(1250L, 1750L, 1280, 720);
		private QualityRequirements iOSSpecRequirements = new QualityRequirements(1250L, 1750L, 1136, 640);

		private AssetQuality assetQuality;
		private static AssetBundleInitialiser instance = null;

		private string texturePostfix = null;

		/// <summary>
		/// Types whose manifest operation has finished; DownloadAndUnpack waits until this count
		/// reaches the number of AssetBundleType values.
		/// </summary>
		private List<AssetBundleType> loadedManifestTypes = new List<AssetBundleType>(2);
		/// <summary>
		/// Types whose operation produced an AssetBundleManifest; AssetUnpacking succeeds only when
		/// every type is listed here.
		/// </summary>
		private List<AssetBundleType> unpackedManifestTypes = new List<AssetBundleType>(2);
		/// <summary>
		/// A key is present once a state has completed; its value records whether it succeeded.
		/// </summary>
		private Dictionary<ManagerState, bool> completedStates = new Dictionary<ManagerState, bool>();

		private void Awake()
		{
			// A second instance destroys its own object, so the first keeps the static reference
			// and survives scene loads.
			if (instance != null && instance != this)
			{
				Destroy(this.gameObject);
			}
			else
			{
				instance = this;
				DontDestroyOnLoad(this.gameObject);

				// The postfix is computed first because SetBaseDownloadUrl appends it to the
				// static URL.
				GameClient.OnManagerInit( 
					(IGameManager gameManager) =>
					{
						//determine what kind of Texture format we should go for
						texturePostfix = GetTextureFormatPostfix(Application.platform);

						SetBaseDownloadUrl(AssetBundleType.Static, baseAssetBundleUrl);
						SetBaseDownloadUrl(AssetBundleType.Dynamic, baseAssetBundleUrl);

						//determine what quality level we must use
						QualityRequirements qualityRequirements = GetPlatformRequirements(Application.platform);
						assetQuality = GetQualityLevel(qualityRequirements);

						// The loading chain's asset steps download the manifests once the player may download
						gameManager.SetAssetBundleManager(this);
					}
				);
			}
		}
		/// <summary>
		/// Example on Android with postfix "_astc": Static gives base + extension + "static/2.0/" +
		/// lowercased platform name + "_astc/", while Dynamic gives base + extension +
		/// "dynamic/dynamic_" + lowercased platform name + "/".
		/// </summary>
		private void SetBaseDownloadUrl(AssetBundleType assetBundleType, string url)
		{
			//checking to see if this is look like a local url allows us to ignore the postfix for testing
			char fileSeparatorChar = url.Contains("file:") ? '\\' : '/';

			StringBuilder sb = new StringBuilder(url);

			sb.Append(GameInformation.Get().GetServerEnvironment().GetAssetBundleExtension());
			sb.Append(assetBundleType.ToString().ToLower());
			sb.Append(fileSeparatorChar);

			//ensure that our static bundle is always downloaded from a versioned url, not sure why but doesn't work without the preceding 2.0
			if (assetBundleType == AssetBundleType.Static)
			{
				sb.Append("2.0");
				sb.Append(fileSeparatorChar);
			}
			if (assetBundleType != AssetBundleType.Static)
			{
				sb.Append(assetBundleType.ToString().ToLower());
				sb.Append('_');
			}
			sb.Append(AssetBundleUtils.GetPlatformName().ToLower());
			if (assetBundleType == AssetBundleType.Static)
			{
				sb.Append(texturePostfix);
			}
			sb.Append(fileSeparatorChar);

			string assetDownloadUrl = sb.ToString();
			LogUtils.Log("assetDownloadUrl=" + assetDownloadUrl);

			AssetBundleManager.SetDownloadUrl(assetBundleType, assetDownloadUrl);		
	    }
		/// <summary>
		/// Any platform other than Android or iPhone falls back to the iOS thresholds.
		/// </summary>
		private QualityRequirements GetPlatformRequirements(RuntimePlatform platform)
		{
			switch (platform)
			{
				case RuntimePlatform.Android:
				{
					return androidSpecRequirements;
				}
				case RuntimePlatform.IPhonePlayer:
				{
					return iOSSpecRequirements;
				}
			}

			return iOSSpecRequirements;
		}
	    private AssetQuality GetQualityLevel(QualityRequirements requirements)
	    {
			Resolution nativeResolution = GetNativeResolution();

			LogUtils.Log("System Memory [" + SystemInfo.systemMemorySize + "mb], Native resolution [w:" + nativeResolution.width + ", h:" + nativeResolution.height + "]" +
			    Environment.NewLine + "Requirements - System Memory [" + requirements.hdMemoryRequirement + "mb], Resolution  [w:" + requirements.hdScreenWidth + ", h:" + requirements.hdScreenHeight + "]");

			// The checks run in order: low memory or a native resolution below the HD width or
			// height gives Low, even on a device with plenty of memory; only then does HD memory
			// decide between Medium and High.
			if (SystemInfo.systemMemorySize < requirements.mdMemoryRequirement)
		    {
			    return AssetQuality.Low;
		    }
			if (nativeResolution.width < requirements.hdScreenWidth || nativeResolution.height < requirements.hdScreenHeight)
			{
				return AssetQuality.Low;			}
			if (SystemInfo.systemMemorySize < requirements.hdMemoryRequirement)
			{
				return AssetQuality.Medium;			}

			return AssetQuality.High;
	    }
	    /// <summary>
	    /// Starts from the current resolution and keeps any listed resolution at least as wide and
	    /// as tall as the best so far. For example, current 1280x720 with a listed 1920x1080 gives
	    /// 1920x1080, but a listed 2560x600 is skipped.
	    /// </summary>
	    protected static Resolution GetNativeResolution()
		{
			Resolution currentResolution = Screen.currentResolution;
			foreach (Resolution resolution in Screen.resolutions)
			{
				if (resolution.width >= currentResolution.width && resolution.height >= currentResolution.height)
				{
					currentResolution = resolution;
				}
			}

			return currentResolution;	
		}
	    /// <summary>
	    /// Only Android gets a postfix; every other platform returns an empty string, so its static
	    /// URL and manifest name carry no texture suffix.
	    /// </summary>
	    public static string GetTextureFormatPostfix(RuntimePlatform platform)
	    {
		    LogUtils.Log("[platform="+platform+"]");

		    switch (platform)
		    {
			    case RuntimePlatform.Android:
					string bestPostfix = GetAndroidBestTextureFormatPostfix();
					LogUtils.Log("platform best texture support [postfix="+bestPostfix+"]");
				    return bestPostfix;
		    }

		    return string.Empty;
	    }
		/// <summary>
		/// Formats are tried in order ASTC, ETC2, ATC, PVRTC, DXT, and each needs both its RGB and
		/// RGBA variants; the first match wins, and none gives an empty string.
		/// </summary>
		private static string GetAndroidBestTextureFormatPostfix()
		{
			if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_5x5) && SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_5x5))
			{
				return "_astc";
			}
			if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGB) && SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGBA8))
			{
				return "_etc2";
			}
			if (SystemInfo.SupportsTextureFormat(TextureFormat.ATC_RGB4) && SystemInfo.SupportsTextureFormat(TextureFormat.ATC_RGBA8))
			{
				return "_atc";
			}
			if (SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGB4) && SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGBA4))
			{
				return "_pvrtc";
			}
			if (SystemInfo.SupportsTextureFormat(TextureFormat.DXT1) && SystemInfo.SupportsTextureFormat(TextureFormat.DXT5))
			{
				return "_dxt";
			}
			
			return string.Empty;
		}

	    /// <summary>
	    /// Both coroutines run concurrently, so either type may finish first.
	    /// </summary>
	    private void DownloadManifests()
	    {
		    StartCoroutine(DownloadManifest(AssetBundleType.Static));
		    StartCoroutine(DownloadManifest(AssetBundleType.Dynamic));
	    }
	    private IEnumerator DownloadManifest(AssetBundleType assetBundleType)
	    {
			//wait for caching to be init
			while (!Caching.ready)
			{
				yield return null;
			}

			// Reached only after Unity's cache is ready.
			AssetBundleLoadManifestOperation manifestLoadingRequest = InitialiseManifest(assetBundleType);
			if (manifestLoadingRequest == null)
			{
				// Ends without recording the type in either list.
				yield break;
			}

			yield return StartCoroutine(manifestLoadingRequest);

			// The type counts as loaded even when no manifest came back; only
			// unpackedManifestTypes tells success from failure.
			loadedManifestTypes.Add(assetBundleType);
			if (manifestLoadingRequest.GetAsset<AssetBundleManifest>() != null)
			{
				unpackedManifestTypes.Add(assetBundleType);
			}

			LogUtils.Log("Manifest loading complete [assetBundleType=" + assetBundleType + "]");
		}

	    private AssetBundleLoadManifestOperation InitialiseManifest(AssetBundleType assetBundleType)
	    {
		    // Builds the same name as the last path segment of the type's URL: Static uses the
		    // platform name plus postfix, Dynamic uses "dynamic_" plus the platform name.
		    StringBuilder sb = new StringBuilder();

		    if (assetBundleType != AssetBundleType.Static)
		    {
			    sb.Append(assetBundleType.ToString().ToLower());
			    sb.Append('_');
		    }
		    sb.Append(AssetBundleUtils.GetPlatformName().ToLower());
		    if (assetBundleType == AssetBundleType.Static)
		    {
			    sb.Append(texturePostfix);
		    }

		    string manifestAssetBundleName = sb.ToString();
		    LogUtils.Log("Loading AssetBundle manifest [manifestAssetBundleName=" + manifestAssetBundleName + ", assetBundleType = " + assetBundleType + "]");

		    return AssetBundleManager.Initialize(assetBundleType, manifestAssetBundleName);
	    }
		
		public bool IsManifestLoaded(AssetBundleType assetBundleType)
		{
			return loadedManifestTypes.Contains(assetBundleType);
		}

		BelsaNex.ClientUnity.AssetBundles.AssetQuality IAssetBundleManager.AssetQuality
		{
			// Maps by value; any local value other than High or Medium becomes Low.
			get { return assetQuality == AssetQuality.High ? BelsaNex.ClientUnity.AssetBundles.AssetQuality.High : assetQuality == AssetQuality.Medium ? BelsaNex.ClientUnity.AssetBundles.AssetQuality.Medium : BelsaNex.ClientUnity.AssetBundles.AssetQuality.Low; }
		}

		/// <summary>
		/// ManifestDownload gets the player's permission: granted where the sub-managers may fetch bundles
		/// (a local-area connection), else denied. BundleDownload fetches the manifest bundles and unpacks
		/// their manifests (AssetUnpacking).
		/// </summary>
		public void StartState(ManagerState state)
		{
			// States other than the two handled below only update State.
			State = state;
			if (state == ManagerState.ManifestDownload)
			{
				// Granted only on local-area reachability; a carrier connection or no connection
				// gives Denied.
				DownloadPermission = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? DownloadPermission.Granted : DownloadPermission.Denied;
				// The state is marked successful before listeners hear about the permission, so
				// they can already query it.
				CompleteState(ManagerState.ManifestDownload, true);
				if (ReceivedDownloadPermission != null)
				{
					ReceivedDownloadPermission(this, DownloadPermission);
				}
			}
			else if (state == ManagerState.BundleDownload)
			{
				StartCoroutine(DownloadAndUnpack());
			}
		}

		private IEnumerator DownloadAndUnpack()
		{
			DownloadManifests();
			int types = Enum.GetValues(typeof(AssetBundleType)).Length;
			// Polls once per frame until enough manifest coroutines have recorded their types.
			while (loadedManifestTypes.Count < types)
			{
				yield return null;
			}
			// BundleDownload is always reported as succeeded; success is judged at the
			// AssetUnpacking step.
			CompleteState(ManagerState.BundleDownload, true);
			State = ManagerState.AssetUnpacking;
			CompleteState(ManagerState.AssetUnpacking, unpackedManifestTypes.Count == types);
			if (CheckStateSucceeded(ManagerState.AssetUnpacking))
			{
				// On failure State stays at AssetUnpacking.
				State = ManagerState.Complete;
			}
		}

		private void CompleteState(ManagerState state, bool succeeded)
		{
			// A repeated completion overwrites the earlier result, and each call notifies
			// CompletedState listeners.
			completedStates[state] = succeeded;
			if (CompletedState != null)
			{
				CompletedState(this, state);
			}
		}

		public bool CheckStateComplete(ManagerState state)
		{
			// True once a state has finished, whatever its outcome.
			return completedStates.ContainsKey(state);
		}

		public bool CheckStateSucceeded(ManagerState state)
		{
			bool succeeded;
			// False both for a state that has not completed and for one that failed.
			return completedStates.TryGetValue(state, out succeeded) && succeeded;
		}
	}
}
