using BelsaNex.ClientUnity.AssetBundles;
using BelsaNex.ClientUnity.Core;
using Darkzone.Tests.Start;
using Xunit;

namespace Darkzone.Tests.Common
{
	/// <summary>
	/// The loading chain's asset steps through the first scene's asset bundle initialiser: the manifest
	/// bundles fetched from the server stand-in and unpacked.
	/// </summary>
	public class AssetStepsTests : IClassFixture<GameStartFixture>
	{
		private readonly GameStartFixture game;

		public AssetStepsTests(GameStartFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void TheAssetStepsFetchAndUnpackTheBundlesFromTheServer()
		{
			IAssetBundleManager assets = GameManager.Instance.GetAssetBundleManager();
			Assert.NotNull(assets);
			Assert.Equal(DownloadPermission.Granted, assets.DownloadPermission);
			Assert.True(assets.CheckStateSucceeded(ManagerState.BundleDownload));
			Assert.True(assets.CheckStateSucceeded(ManagerState.AssetUnpacking));
			Assert.Equal(ManagerState.Complete, assets.State);
		}
	}
}
