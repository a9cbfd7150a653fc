/*
 * Plays through the player's own outpost at (44, 44), then builds a new one. Info opens the
 * compact profile with the owner's name. Transfer sends a march of 10 units, which the server
 * stores at x 44. Outpost opens the outposts view located there, and a demolition is confirmed.
 * Build on the free tile (46, 46) shows a shard price of 100 for the vehicle. Buying it removes
 * exactly 100 shards, and Use leads into the march panels. The build march must reach the server
 * marching to (46, 46).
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
	/// The player's own outpost at (44, 44) played from its tile (its owner's info, 10 units transferred to it, the
	/// outposts view with it selected and its demolition), then an outpost built on the free tile (46, 46) from the
	/// tile panel's Build, with a mobile outpost vehicle bought there.
	/// </summary>
	public class OutpostMarchTests : IClassFixture<WorldGameFixture>
	{
		private readonly WorldGameFixture game;

		public OutpostMarchTests(WorldGameFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void TheOwnOutpostsTileActsAndAnOutpostIsBuiltOnAFreeTileWithAMobileOutpostVehicleBoughtForIt()
		{
			game.ShowWorldAtHome();
			UIController ui = UIController.GetUIController();
			game.Tap(game.SelectTile(44, 44, WorldActionType.Info).GetComponent<Button>());
			Assert.Same(ui.playerProfileCompact, GameStart.ShownPanel());
			Assert.Equal("Commander", ui.playerProfileCompact.playerNameHeaderText.text);

			game.Tap(game.SelectTile(44, 44, WorldActionType.Transfer).GetComponent<Button>());
			game.Tap(ui.marchUI.marchStartPanel.selectAndContinueButton);
			game.Tap(ui.marchUI.marchDropshipPanel.assignButton);
			// A frame passes first; the deploy panel must then show exactly one unit row, which is
			// set to 10.
			game.Frame();
			ui.marchUI.marchDeployPanel.scrollView.GetComponentsInChildren<ScrollElementDeployUnit>().Single().SetAmount(10);
			game.Tap(ui.marchUI.marchDeployPanel.deployButton);
			game.Tap(ui.marchUI.marchConfirmPanel.deployButton);
			Assert.True(game.RunUntil(() => game.Player.GetMarches().Any(m => m.Intent == MarchIntent.Transfer && game.ServerMarch(m.Id) != null)));
			// Only the transfer march exists at this point, so Single needs no filter.
			JsonData transfer = game.ServerMarch(game.Player.GetMarches().Single().Id);
			Assert.Equal(44, (int)transfer["x"]);
			Assert.Equal(10, (int)transfer["units"][0]["quantity"]);

			game.Tap(game.SelectTile(44, 44, WorldActionType.Outpost).GetComponent<Button>());
			OutpostEngineeringPanel outposts = ui.mainHudPanel.outpostPanel;
			Assert.Same(outposts, GameStart.ShownPanel());
			Assert.Equal("[44,44]", outposts.outpostLocation.text);
			game.Frame();
			game.Tap(outposts.demolishButton);
			game.Frame();
			game.Tap(ui.mainHudPanel.demolishOutpostPanel.demolishButton);
			// The demolition is checked on the client right after the confirm tap, without waiting
			// for the server.
			Assert.True(game.Player.GetCity(44, 44).IsDemolishing());

			BuildOutpostPanel build = ui.marchUI.buildOutpostPanel;
			// Shards are read before the purchase so its exact cost can be checked.
			long shards = game.Player.CurrencySet.Quantity(Currency.PremiumCurrency);
			game.Tap(game.SelectTile(46, 46, WorldActionType.Build).GetComponent<Button>());
			Assert.Same(build, GameStart.ShownPanel());
			Assert.Equal("100", build.unavailablePanel.premiumCostText.text);

			// none held: one is bought with shards, then used
			game.Tap(build.unavailablePanel.GetComponentsInChildren<Button>().Single(b => b.name == "Shards Button"));
			// The deduction must equal the 100 shown on the unavailable panel.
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
			// Filtered by intent so the earlier transfer march is never picked up here.
			March march = game.Player.GetMarches().Single(m => m.Intent == MarchIntent.Build);
			Assert.Equal(MarchStage.Marching, march.Stage);
			Assert.Equal((int)MarchIntent.Build, (int)game.ServerMarch(march.Id)["intent"]);
			Assert.Equal(46, (int)game.ServerMarch(march.Id)["x"]);
			Assert.Equal(46, (int)game.ServerMarch(march.Id)["y"]);
			// After the build march is sent, the inventory still counts one mobile outpost
			// vehicle.
			Assert.Equal(1, game.Player.Inventory.Quantity(March.MobileOutpostVehicleItem));
		}
	}
}
