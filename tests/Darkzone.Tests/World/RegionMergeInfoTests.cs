using BelsaNex.ClientUnity.Core;
using GameServerStandIn;
using MeltaTro.Data;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.World
{
	/// <summary>
	/// A player whose region shuts down (realm 3 of realm.json): the world HUD's region panel offers the
	/// region merge info, which tells the shutdown date and the move pack's rewards.
	/// </summary>
	public class RegionMergeInfoTests : IClassFixture<ClosingRealmFixture>
	{
		private readonly ClosingRealmFixture game;

		public RegionMergeInfoTests(ClosingRealmFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void TheRegionMergeInfoShowsTheShutdownAndTheMovePack()
		{
			HudStateManager hud = UIController.GetUIController().mainHudPanel.hudStateManager;
			game.Tap(game.Hud.worldHUDPanel.GetComponent<Button>());
			Assert.True(game.RunUntil(() => hud.State == HudState.World && game.Hud.regionHUDPanel.regionMergeInfoButton.gameObject.activeInHierarchy));

			game.Tap(game.Hud.regionHUDPanel.regionMergeInfoButton);
			RegionTransferInfoPanel info = UIController.GetUIController().mainHudPanel.regionTransferInfoPanel;
			Assert.Same(info, GameStart.ShownPanel());
			game.Frame();
			Assert.Contains("Shutdown Date:", info.timerValue.text);
			Assert.Equal(2, info.rewardsContainer.GetComponentsInChildren<RegionMergeRewardDetails>().Length);
		}
	}

	/// <summary>
	/// The world's game for a player of realm 3, which shuts down.
	/// </summary>
	public class ClosingRealmFixture : WorldGameFixture
	{
		protected override void Arrange(GameServer server)
		{
			base.Arrange(server);
			lock (server.State.Lock)
			{
				server.State.Player["realm"] = 3;
				server.State.Player["home_realm"] = 3;
			}
		}
	}
}
