using System.Linq;
using BelsaNex.ClientUnity.Core;
using MeltaTro.Data;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.World
{
	/// <summary>
	/// An outpost built on the free tile (46, 46) from the tile panel's Build, with a mobile outpost vehicle bought there.
	/// </summary>
	public class OutpostMarchTests : IClassFixture<WorldGameFixture>
	{
		private readonly WorldGameFixture game;

		public OutpostMarchTests(WorldGameFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void AnOutpostIsBuiltOnAFreeTileWithAMobileOutpostVehicleBoughtForIt()
		{
			game.ShowWorldAtHome();
			UIController ui = UIController.GetUIController();
			BuildOutpostPanel build = ui.marchUI.buildOutpostPanel;
			long shards = game.Player.CurrencySet.Quantity(Currency.PremiumCurrency);
			game.Tap(game.SelectTile(46, 46, WorldActionType.Build).GetComponent<Button>());
			Assert.Same(build, GameStart.ShownPanel());
			Assert.Equal("100", build.unavailablePanel.premiumCostText.text);

			// none held: one is bought with shards, then used
			game.Tap(build.unavailablePanel.GetComponentsInChildren<Button>().Single(b => b.name == "Shards Button"));
			Assert.Equal(shards - 100, game.Player.CurrencySet.Quantity(Currency.PremiumCurrency));
			Assert.True(build.availablePanel.gameObject.activeSelf);
			game.Tap(build.availablePanel.GetComponentsInChildren<Button>().Single(b => b.name == "Use Button"));
			Assert.Same(ui.marchUI.marchStartPanel, GameStart.ShownPanel());
			game.Tap(ui.marchUI.marchStartPanel.selectAndContinueButton);
			game.Tap(ui.marchUI.marchDropshipPanel.assignButton);
			game.Tap(ui.marchUI.marchDeployPanel.fillMarchButton);
			game.Tap(ui.marchUI.marchDeployPanel.deployButton);
			game.Tap(ui.marchUI.marchConfirmPanel.deployButton);

			Assert.True(game.RunUntil(() => game.Player.GetMarches().Any(m => m.Intent == MarchIntent.Build && game.ServerMarch(m.Id) != null)));
			March march = game.Player.GetMarches().Single(m => m.Intent == MarchIntent.Build);
			Assert.Equal(MarchStage.Marching, march.Stage);
			Assert.Equal((int)MarchIntent.Build, (int)game.ServerMarch(march.Id)["intent"]);
			Assert.Equal(46, (int)game.ServerMarch(march.Id)["x"]);
			Assert.Equal(46, (int)game.ServerMarch(march.Id)["y"]);
			Assert.Equal(1, game.Player.Inventory.Quantity(March.MobileOutpostVehicleItem));
		}
	}
}
