/*
 * Waits for the asset bundle manager to finish unpacking assets. A missing manager, or one already
 * complete or skipped, completes the step; otherwise the unpacking stage's success decides between
 * Complete and Abort, checked at once if that stage has ended or else when the manager reports it.
 */
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientUnity.AssetBundles;

namespace BelsaNex.ClientUnity.Loading.Process
{
	public class UnpackAssetsProcess : AbstractLoadingProcess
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
				// All complete, so we don't need to check unpacking
				FrameworkLogger.Message("Already complete so assets should already be unpacked");
				Complete();
				return;
			}

			if (assetBundleManager.CheckStateComplete(ManagerState.AssetUnpacking))
			{
				OnAssetsUnpacked(assetBundleManager);
			}
			else
			{
				assetBundleManager.CompletedState += OnCompletedState;
			}
		}

		private void OnCompletedState(IAssetBundleManager manager, ManagerState state)
		{
			// Other completed stages are ignored, leaving the handler attached until unpacking
			// ends.
			if (state == ManagerState.AssetUnpacking)
			{
				manager.CompletedState -= OnCompletedState;
				OnAssetsUnpacked(manager);
			}
		}

		private void OnAssetsUnpacked(IAssetBundleManager manager)
		{
			// A finished stage may still have failed; failure aborts, and GetMaxRetries allows one
			// more run.
			bool success = manager.CheckStateSucceeded(ManagerState.AssetUnpacking);
			if (success)
			{
				FrameworkLogger.Message("Asset unpacking finished");
				Complete();
			}
			else
			{
				FrameworkLogger.Message("Asset unpacking failed");
				Abort();
			}
		}

		public override int GetMaxRetries()
		{
			return 1;
		}

		public override LoadingState GetState()
		{
			return LoadingState.UnpackAssets;
		}
	}
}
