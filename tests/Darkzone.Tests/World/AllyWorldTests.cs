using System.Linq;
using BelsaNex.ClientUnity.Core;
using GameServerStandIn;
using LitJson;
using MeltaTro.Data;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.World
{
	/// <summary>
	/// The world's jobs of an alliance member: reinforcing an ally's city (Raider's at (54, 47)), securing the
	/// contested silo at (58, 40) and starting a rally on the alien site at (47, 53) (realm.json).
	/// </summary>
	public class AllyWorldTests : IClassFixture<IronWolvesWorldFixture>
	{
		private readonly IronWolvesWorldFixture game;

		public AllyWorldTests(IronWolvesWorldFixture game)
		{
			this.game = game;
		}

		private static MarchUI March { get { return UIController.GetUIController().marchUI; } }

		/// <summary>
		/// The march screens from the tile panel's action on the tile: filled to what the march may take, deployed.
		/// </summary>
		private JsonData SendFilledMarch(int x, int y, WorldActionType action, MarchIntent intent)
		{
			game.ShowWorldAtHome();
			game.Tap(game.SelectTile(x, y, action).GetComponent<Button>());
			game.Tap(March.marchStartPanel.selectAndContinueButton);
			game.Tap(March.marchDropshipPanel.assignButton);
			game.Tap(March.marchDeployPanel.fillMarchButton);
			// (a reinforcement fills once the ally's city, with its room, is looked up)
			Assert.True(game.RunUntil(() => March.marchDeployPanel.scrollView.GetComponentsInChildren<ScrollElementDeployUnit>().Any(row => row.GetAmount() > 0)));
			game.Tap(March.marchDeployPanel.deployButton);
			game.Tap(March.marchConfirmPanel.deployButton);
			Assert.True(game.RunUntil(() => game.Player.GetMarches().Any(m => m.Intent == intent && game.ServerMarch(m.Id) != null)));
			JsonData server = game.ServerMarch(game.Player.GetMarches().Single(m => m.Intent == intent).Id);
			Assert.Equal(x, (int)server["x"]);
			Assert.Equal(y, (int)server["y"]);
			return server;
		}

		[Fact]
		public void AnAllysCityIsReinforcedUpToItsStationRoom()
		{
			JsonData march = SendFilledMarch(54, 47, WorldActionType.Reinforce, MarchIntent.Assist);
			// the ally's city takes 1000 more (its _station_capacity)
			Assert.Equal(1000, (int)march["units"][0]["quantity"]);
		}

		/// <summary>
		/// The tile info of a city without an alliance (Nomad's at (44, 56)), then of the player's own at (50, 50):
		/// the own city shows its alliance's tag.
		/// </summary>
		[Fact]
		public void TheOwnCitysTileInfoShowsItsAllianceTagAfterACityWithoutOne()
		{
			game.ShowWorldAtHome();
			Assert.False(SelectCity(44, 56).allianceTag.gameObject.activeSelf);
			TileInfoPanelCity own = SelectCity(50, 50);
			Assert.True(own.allianceTag.gameObject.activeSelf);
			Assert.Contains("IRW", own.allianceTag.text);
		}

		private TileInfoPanelCity SelectCity(int x, int y)
		{
			WorldSelectionController.GetSelectionController().selection.SelectTile(new RealmVector(x, y));
			TileInfoPanelCity[] found = null;
			string location = "[" + x + ", " + y + "]";
			Assert.True(game.RunUntil(() => (found = UnityEngine.Object.FindObjectsOfType<TileInfoPanelCity>().Where(p => p.location.text == location).ToArray()).Length == 1));
			return found[0];
		}

		[Fact]
		public void AContestedSiloIsSecured()
		{
			SendFilledMarch(58, 40, WorldActionType.Secure, MarchIntent.Secure);
		}

		[Fact]
		public void ARallyIsCreatedOnTheAlienSiteWithinTheRoomsCapacityAndTheAlliancesLimit()
		{
			game.ShowWorldAtHome();
			game.Tap(game.SelectTile(47, 53, WorldActionType.Rally).GetComponent<Button>());
			CreateRallyPanel rally = UIController.GetUIController().mainHudPanel.createRallyPanel;
			Assert.Same(rally, GameStart.ShownPanel());
			Assert.Contains(">1,000<", rally.rallyTroopLimit.text);
			Assert.Contains("/5", rally.allianceRallyLimit.text);

			game.Tap(rally.createButton);
			Assert.True(game.RunUntil(() => long.Parse(WarRoom("rally_start_ts") ?? "0") > 0));
			Assert.Equal("47", WarRoom("rally_target_x"));
			Assert.Equal("invasion_ufo_landing_site_1", WarRoom("rally_target_name"));
			Assert.Equal("3600", WarRoom("rally_duration"));
			Assert.True(game.Player.HasRallyInProgress());
			// the rally holds the room's capacity on both sides
			Assert.Equal("1000", WarRoom("rally_capacity"));
			Assert.Equal(1000, game.Player.GetHome().GetHighestLevelStructureByBuildingType(StructureType.SituationRoom).RallyCapacity);
		}

		/// <summary>
		/// A value of the player's situation room as the server stand-in keeps it.
		/// </summary>
		private string WarRoom(string key)
		{
			lock (game.Server.State.Lock)
			{
				foreach (JsonData structure in game.Server.State.Player["cities"][0]["structures"])
				{
					if ((string)structure["subtype"] == "war_room")
						return structure.ContainsKey(key) ? structure[key].ToString() : null;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Trading to an ally's city (Raider's at (54, 47)) from its tile, in a game of its own: the other ally tests'
	/// marches take the player's two dropships.
	/// </summary>
	public class AllyTradeTests : IClassFixture<IronWolvesWorldFixture>
	{
		private readonly IronWolvesWorldFixture game;

		public AllyTradeTests(IronWolvesWorldFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void AnAllysCityTileTradesResources()
		{
			MarchUI ui = UIController.GetUIController().marchUI;
			game.ShowWorldAtHome();
			game.Tap(game.SelectTile(54, 47, WorldActionType.Trade).GetComponent<Button>());
			game.Tap(ui.marchStartPanel.selectAndContinueButton);
			game.Tap(ui.marchDropshipPanel.assignButton);
			MarchTradePanel trade = ui.marchTradePanel;
			Assert.Same(trade, GameStart.ShownPanel());
			Assert.Equal("Raider", trade.receiverName.text);
			game.Frame();
			trade.sliderController.GetSliders().Cast<MarchTradeSelectionPanel>().Single(row => row.currencyType == CurrencyType.Alloy).SetAmount(100);
			long alloy = game.Player.CurrencySet.Quantity("currency6");
			game.Tap(trade.continueButton);
			game.Tap(ui.marchConfirmPanel.deployButton);

			Assert.True(game.RunUntil(() => game.Player.GetMarches().Any(m => m.Intent == MarchIntent.Delivery && game.ServerMarch(m.Id) != null)));
			JsonData march = game.ServerMarch(game.Player.GetMarches().Single().Id);
			Assert.Equal(54, (int)march["x"]);
			Assert.Equal("currency6", (string)march["currencies"][0]["subtype"]);
			Assert.Equal(100, (int)march["currencies"][0]["quantity"]);
			// the 100 and the trade's tax
			Assert.True(game.Player.CurrencySet.Quantity("currency6") < alloy - 100);
		}
	}

	/// <summary>
	/// The world's game for a member of Iron Wolves (alliance 501) whose rank may rally, with 2000 infantry at
	/// home, a global network (which trades with allies) and the alliance currency that a rally costs (2500).
	/// </summary>
	public class IronWolvesWorldFixture : WorldGameFixture
	{
		private const string GlobalNetwork = "{\"subtype\":\"globalnetwork\",\"uid\":3050,\"position\":0,\"level\":1}";

		protected override void Arrange(GameServer server)
		{
			base.Arrange(server);
			Alliance.AllianceMemberStart.Join(server, 501, "rank2");
			lock (server.State.Lock)
			{
				JsonData player = server.State.Player;
				player["cities"][0]["units"][0]["quantity"] = 2000;
				player["cities"][0]["structures"].Add(JsonMapper.ToObject(GlobalNetwork));
				foreach (JsonData currency in player["currencies"])
				{
					if ((string)currency["subtype"] == "currency8")
						currency["quantity"] = 2500;
				}
			}
		}
	}
}
