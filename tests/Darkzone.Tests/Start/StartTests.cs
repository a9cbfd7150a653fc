/*
 * Checks an ordinary start on the shared GameStartFixture: the loading states are recorded in
 * exactly this order up to Complete, a scene exists, and the session's player is the fixture's own
 * object with the uid of the server's player record.
 */
using BelsaNex.ClientUnity.Loading;
using Xunit;

namespace Darkzone.Tests.Start
{
	public class StartTests : IClassFixture<GameStartFixture>
	{
		private readonly GameStartFixture game;

		public StartTests(GameStartFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void TheLoadingChainRunsInOrderToTheGameSceneWithThePlayerLoaded()
		{
			Assert.Equal(new[]
			{
				LoadingState.Version, LoadingState.GetLegalConsent, LoadingState.Config, LoadingState.Update,
				LoadingState.SDKInit, LoadingState.Connect, LoadingState.LoadGameData, LoadingState.ValidatePlatform,
				LoadingState.GetAssetDownloadConsent, LoadingState.WaitForAssets, LoadingState.UnpackAssets,
				LoadingState.Complete,
			}, game.LoadingStates);
			Assert.NotNull(game.Scene);
			Assert.Same(game.Player, game.Session.GetPlayer());
			// The server state is read under its lock, as every read of it in these tests is, so
			// the read can't overlap the server's own writes.
			lock (game.Server.State.Lock)
			{
				Assert.Equal((long)game.Server.State.Player["uid"], game.Player.GetUniqueId());
			}
		}
	}
}
