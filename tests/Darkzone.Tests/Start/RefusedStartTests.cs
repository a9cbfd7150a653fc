/*
 * Checks a game start built with the base fixture's flag set to true: exactly one loading-domain
 * desync is recorded, loading ends in the Connect state and the session holds no player.
 */
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Loading;
using Xunit;

namespace Darkzone.Tests.Start
{
	public class RefusedStartFixture : GameStartFixture
	{
		public RefusedStartFixture() : base(true)
		{
		}
	}

	public class RefusedStartTests : IClassFixture<RefusedStartFixture>
	{
		private readonly RefusedStartFixture game;

		public RefusedStartTests(RefusedStartFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void ARefusedGameSocketDesyncsTheLoadingBackToConnectWithoutAPlayer()
		{
			Assert.Equal(new[] { Error.Domain_Loading }, game.Desyncs);
			// Only the last recorded state is checked.
			Assert.Equal(LoadingState.Connect, game.LoadingStates[game.LoadingStates.Count - 1]);
			Assert.Null(game.Session.GetPlayer());
		}
	}
}
