/*
 * Sends an attack march on (47, 53), opens that march's Boost panel and checks it lists the two
 * speed boosts in order. It buys the 25% boost, waits for the server to count one, and checks that
 * both sides time the march alike. It then uses the boost and checks that the arrival moves
 * forward by a quarter of the time that was left, that the server agrees, and that no desync
 * occurred.
 */
using System.Linq;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Core;
using LitJson;
using MeltaTro.Data;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.World
{
	/// <summary>
	/// A march's speed boost, bought and used from the march's Boost on the world map.
	/// </summary>
	public class MarchBoostTests : IClassFixture<WorldGameFixture>
	{
		private readonly WorldGameFixture game;

		public MarchBoostTests(WorldGameFixture game)
		{
			this.game = game;
		}

		/// <summary>
		/// Sums the quantity over every item entry with this subtype, so a missing item counts 0.
		/// </summary>
		private long ServerItems(string subtype)
		{
			lock (game.Server.State.Lock)
				return game.Server.State.Player["items"].Cast<JsonData>().Where(i => (string)i["subtype"] == subtype).Sum(i => (int)i["quantity"]);
		}

		/// <summary>
		/// The march's arrival time as the server stores it.
		/// </summary>
		private long ServerArrival(long marchId)
		{
			lock (game.Server.State.Lock)
				return (long)game.ServerMarch(marchId)["stage_complete_ts"];
		}

		[Fact]
		public void AMarchsBoostOffersTheSpeedBoostsAndUsesOneBoughtThere()
		{
			game.ShowWorldAtHome();
			UIController ui = UIController.GetUIController();
			game.Tap(game.SelectTile(47, 53, WorldActionType.Attack).GetComponent<Button>());
			game.Tap(ui.marchUI.marchStartPanel.selectAndContinueButton);
			game.Tap(ui.marchUI.marchDropshipPanel.assignButton);
			game.Tap(ui.marchUI.marchDeployPanel.fillMarchButton);
			game.Tap(ui.marchUI.marchDeployPanel.deployButton);
			game.Tap(ui.marchUI.marchConfirmPanel.deployButton);
			Assert.True(game.RunUntil(() => game.Player.GetMarches().Any(m => game.ServerMarch(m.Id) != null)));
			// Single: this game must hold exactly this one march.
			March march = game.Player.GetMarches().Single();

			game.Tap(game.SelectMarch(march, WorldActionType.Boost).GetComponent<Button>());
			MarchBoostPanel panel = ui.mainHudPanel.deploymentPanel.marchBoostPanel;
			Assert.Same(panel, GameStart.ShownPanel());
			ScrollElementShopDeploymentBoost[] boosts = panel.scrollView.GetComponentsInChildren<ScrollElementShopDeploymentBoost>();
			Assert.Equal(new[] { "March Boost 25%", "March Boost 50%" }, boosts.Select(b => b.itemName.text));

			game.Tap(boosts[0].buyButton);
			Assert.True(game.RunUntil(() => ServerItems("march_25_percent_boost") == 1));
			// The server times the march as the client does; the boost brings its arrival a quarter of the time left forward.
			long arrival = march.StageCompleteTime;
			Assert.InRange(ServerArrival(march.Id), arrival - 1, arrival + 1);
			// The time left is taken before the boost is used, since the pull-forward is measured
			// against it.
			long left = arrival - TimerManager.GetServerTimeSeconds();
			game.Tap(boosts[0].useButton);

			Assert.True(game.RunUntil(() => ServerItems("march_25_percent_boost") == 0));
			Assert.True(game.RunUntil(() => march.StageCompleteTime < arrival));
			// Worked: 400 s left brings the arrival 100 s forward; the ±1 allows for whole-second
			// rounding and a clock tick in between.
			Assert.InRange(arrival - march.StageCompleteTime, left / 4 - 1, left / 4 + 1);
			Assert.Equal(ServerArrival(march.Id), march.StageCompleteTime);
			Assert.Equal(0, game.Player.Inventory.Quantity("march_25_percent_boost"));
			Assert.Empty(game.Desyncs);
		}
	}
}
