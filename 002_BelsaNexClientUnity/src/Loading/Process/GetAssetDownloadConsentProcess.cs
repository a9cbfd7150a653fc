/*
 * Gates asset bundle downloads on the player's download permission. With no asset bundle manager,
 * or one already complete or skipped, the step completes at once; with permission already granted
 * it starts bundle download and completes; otherwise it starts the manifest download and waits for
 * the manager's permission event.
 */
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientUnity.AssetBundles;

namespace BelsaNex.ClientUnity.Loading.Process
{
	public class GetAssetDownloadConsentProcess : AbstractLoadingProcess
	{
		public override void Execute(LoadingStateData state)
		{
			IAssetBundleManager assetBundleManager = state.loadingManager.GetGameManager().GetAssetBundleManager();
			if (assetBundleManager == null)
			{
				FrameworkLogger.Message("IAssetBundleManager null in GetAssetDownloadConsentProcess, skipping");
				Complete();
				return;
			}

			ManagerState currentState = assetBundleManager.State;
			if (currentState == ManagerState.Complete || currentState == ManagerState.Skipped)
			{
				FrameworkLogger.Message("Already complete so no need to start manifest downloads");
				Complete();
				return;
			}

			if (assetBundleManager.DownloadPermission != DownloadPermission.Granted)
			{
				assetBundleManager.ReceivedDownloadPermission += OnReceivedDownloadPermission;
				// Subscribing before StartState means an answer raised synchronously inside
				// StartState still reaches this handler.
				assetBundleManager.StartState(ManagerState.ManifestDownload);
			}
			else
			{
				// Permission already granted, no need to wait on delegate
				FrameworkLogger.Message("Permission already granted, advancing to next process");
				OnPermissionGranted(assetBundleManager);
			}
		}

		private void OnReceivedDownloadPermission(IAssetBundleManager manager, DownloadPermission downloadPermission)
		{
			manager.ReceivedDownloadPermission -= OnReceivedDownloadPermission;
			if (downloadPermission == DownloadPermission.Granted)
			{
				OnPermissionGranted(manager);
			}
			else if (downloadPermission == DownloadPermission.Denied)
			{
				// Denied still completes the step: the manager moves to Skipped and loading goes
				// on without bundles.
				OnPermissionDenied(manager);
				return;
			}
			else
			{
				// Any other answer aborts; with GetMaxRetries at one the step may be run once
				// more.
				Abort();
			}
		}

		private void OnPermissionGranted(IAssetBundleManager manager)
		{
			manager.StartState(ManagerState.BundleDownload);
			Complete();
		}

		private void OnPermissionDenied(IAssetBundleManager manager)
		{
			manager.StartState(ManagerState.Skipped);
			Complete();
		}

		public override int GetMaxRetries()
		{
			return 1;
		}

		public override LoadingState GetState()
		{
			return LoadingState.GetAssetDownloadConsent;
		}
	}
}
