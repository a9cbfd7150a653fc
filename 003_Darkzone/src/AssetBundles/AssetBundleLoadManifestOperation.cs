/*
 * Loads an asset bundle manifest through its sub-manager and stores the result there once the
 * request is done. The operation counts as finished when that manifest is set, or straight away on
 * a download error when there is no request.
 */
using UnityEngine;

namespace AssetBundles
{
	public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
	{	
		public AssetBundleLoadManifestOperation (AssetBundleSubManager subManager, string bundleName, string assetName, System.Type type) : base (subManager, bundleName, assetName, type)
		{
		}

		public override bool Update()
		{
			base.Update();

			if (request != null && request.isDone)
			{
				subManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
				// Returning false stops further updates once the request has finished.
				return false;
			}

			// Otherwise it keeps updating as long as there is no download error.
			return downloadingError == null;
		}

		public override bool IsDone()
		{
			// Return if meeting downloading error.
			if (request == null && downloadingError != null)
			{
				LogUtils.LogError(downloadingError);
				return true;
			}
			
			bool downloadFinished = request != null && request.isDone;
			if (downloadFinished && subManager.AssetBundleManifestObject != null)
			{
				return true;
			}
			
			return false;
		}
	}
}
