/*
 * Waits for asset bundle downloads before loading continues. The step completes at once with no
 * manager, when the manager is complete or skipped, or when bundle download or the later unpacking
 * stage has finished; otherwise it waits for the download stage's completion event and completes
 * or aborts on its success.
 */
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientUnity.AssetBundles;

namespace BelsaNex.ClientUnity.Loading.Process
{
	public class WaitForAssetsProcess : AbstractLoadingProcess
	{
		public override void Execute(LoadingStateData state)
		{
			IAssetBundleManager assetBundleManager = state.loadingManager.GetGameManager().GetAssetBundleManager();
			if (assetBundleManager == null)
			{
				FrameworkLogger.Message("IAssetBundleManager null in WaitForAssetsProcess, skipping");
				Complete();
				return;
			}

			ManagerState currentState = assetBundleManager.State;
			if (currentState == ManagerState.Complete || currentState == ManagerState.Skipped)
			{
				// All complete, so we don't need to check downloads (or the completion of downloads)
				FrameworkLogger.Message("Already complete so no need to try downloads");
				Complete();
				return;
			}

			// Either finished stage lets the step through here without checking whether downloads
			// succeeded; only the event path checks success.
			if (assetBundleManager.CheckStateComplete(ManagerState.BundleDownload) || assetBundleManager.CheckStateComplete(ManagerState.AssetUnpacking))
			{
				FrameworkLogger.Message("Downloads already complete, advancing to next process");
				Complete();
			}
			else
			{
				assetBundleManager.CompletedState += OnCompletedState;
			}
		}

		private void OnCompletedState(IAssetBundleManager manager, ManagerState state)
		{
			// Other stages pass by, keeping the handler attached until bundle download reports.
			if (state == ManagerState.BundleDownload)
			{
				manager.CompletedState -= OnCompletedState;
				OnFinishedAssetBundleDownloads(manager);
			}
		}

		private void OnFinishedAssetBundleDownloads(IAssetBundleManager manager)
		{
			if (manager.CheckStateSucceeded(ManagerState.BundleDownload))
			{
				Complete();
			}
			else
			{
				Abort();
			}
		}

		public override int GetMaxRetries()
		{
			return 1;
		}

		public override LoadingState GetState()
		{
			return LoadingState.WaitForAssets;
		}
	}
}
