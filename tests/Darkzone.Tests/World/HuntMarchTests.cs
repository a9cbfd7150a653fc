using System.Linq;
using BelsaNex.ClientUnity.Core;
using LitJson;
using MeltaTro.Data;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.World
{
	/// <summary>
	/// The player's hero sent to hunt the realm's invader_1 at (45, 51) (stubs/GameServer/Data/realm.json), from the tile panel.
	/// </summary>
	public class HuntMarchTests : IClassFixture<WorldGameFixture>
	{
		private readonly WorldGameFixture game;

		public HuntMarchTests(WorldGameFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void HeroIsSentToHuntAnInvader()
		{
			game.ShowWorldAtHome();
			UIController ui = UIController.GetUIController();

			// an invader is hunted, not harvested: its panel offers no gathering
			Assert.False(game.SelectTile(45, 51, WorldActionType.Harvest).gameObject.activeSelf);

			WorldActionButton attack = game.SelectTile(45, 51, WorldActionType.Attack);
			Assert.True(attack.gameObject.activeSelf);
			game.Tap(attack.GetComponent<Button>());
			InvaderAttackPanel invader = ui.mainHudPanel.invaderAttackPanel;
			Assert.Same(invader, GameStart.ShownPanel());
			// its loot: the invader's random rewards (crafting steel), and back
			game.Tap(invader.infoContainer.seeAllButton);
			Assert.Same(invader.invaderLootPanel, GameStart.ShownPanel());
			BundleContentsComponent loot = invader.invaderLootPanel.scrollView.GetComponentsInChildren<BundleContentsComponent>().Single();
			Assert.Equal("1", loot.quantityLabel.text);
			game.Tap(invader.invaderLootPanel.GetComponentsInChildren<Button>().Single());
			Assert.Same(invader, GameStart.ShownPanel());
			// a chain of no hits is not deployed: the player takes the most hits the hero's energy allows
			Assert.False(invader.attackContainer.deployHeroButton.interactable);
			game.Tap(invader.attackContainer.addMaxHitsButton);
			game.Tap(invader.attackContainer.deployHeroButton);
			Assert.Same(ui.marchUI.marchDropshipPanel, GameStart.ShownPanel());
			game.Tap(ui.marchUI.marchDropshipPanel.assignButton);
			game.Tap(ui.marchUI.marchConfirmPanel.deployButton);

			Assert.True(game.RunUntil(() => game.Player.GetMarches().Any(m => m.Intent == MarchIntent.Hunt && game.ServerMarch(m.Id) != null)));
			March march = game.Player.GetMarches().Single(m => m.Intent == MarchIntent.Hunt);
			Assert.Equal(MarchStage.Marching, march.Stage);
			JsonData server = game.ServerMarch(march.Id);
			Assert.Equal((int)MarchIntent.Hunt, (int)server["intent"]);
			Assert.Equal(45, (int)server["x"]);
			Assert.Equal(51, (int)server["y"]);
			Assert.Equal(4001, (int)server["hero_uid"]);
			Assert.Equal(0, server["units"].Count);
		}
	}
}
