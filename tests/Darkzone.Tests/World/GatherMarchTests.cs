/*
 * Sends a gather march from the world map. It first checks that the alien site at (47, 53) offers
 * no harvest action. It then taps Harvest on (52, 52) and steps through the march panels: start,
 * dropship, fill, deploy, confirm. Once the client's gather march is also known to the server, the
 * test checks that march's stage, intent and coordinates, and that no tier-1 light infantry is
 * left at home.
 */
using System.Linq;
using BelsaNex.ClientUnity.Core;
using LitJson;
using MeltaTro.Data;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.World
{
	/// <summary>
	/// A gather march to the realm's farm_1 at (52, 52) (stubs/GameServer/Data/realm.json), sent from the tile panel.
	/// </summary>
	public class GatherMarchTests : IClassFixture<WorldGameFixture>
	{
		private readonly WorldGameFixture game;

		public GatherMarchTests(WorldGameFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void GatherMarchIsSentToAResourceTile()
		{
			game.ShowWorldAtHome();
			UIController ui = UIController.GetUIController();

			// the alien site is no resource tile: its panel offers no gathering
			Assert.False(game.SelectTile(47, 53, WorldActionType.Harvest).gameObject.activeSelf);

			WorldActionButton harvest = game.SelectTile(52, 52, WorldActionType.Harvest);
			Assert.True(harvest.gameObject.activeSelf);
			game.Tap(harvest.GetComponent<Button>());
			Assert.Same(ui.marchUI.marchStartPanel, GameStart.ShownPanel());
			game.Tap(ui.marchUI.marchStartPanel.selectAndContinueButton);
			game.Tap(ui.marchUI.marchDropshipPanel.assignButton);
			game.Tap(ui.marchUI.marchDeployPanel.fillMarchButton);
			game.Tap(ui.marchUI.marchDeployPanel.deployButton);
			game.Tap(ui.marchUI.marchConfirmPanel.deployButton);

			// Both sides must hold the march before the Single and ServerMarch lookups below, or
			// they could run ahead of the server's reply.
			Assert.True(game.RunUntil(() => game.Player.GetMarches().Any(m => m.Intent == MarchIntent.Gather && game.ServerMarch(m.Id) != null)));
			March march = game.Player.GetMarches().Single(m => m.Intent == MarchIntent.Gather);
			Assert.Equal(MarchStage.Marching, march.Stage);
			JsonData server = game.ServerMarch(march.Id);
			Assert.Equal((int)MarchIntent.Gather, (int)server["intent"]);
			Assert.Equal(52, (int)server["x"]);
			Assert.Equal(52, (int)server["y"]);
			// The filled march leaves the home with none of these infantry.
			Assert.Equal(0, game.Player.GetHome().GetUnitCountByUnit("tier_1_light_infantry"));
		}
	}
}
