using BelsaNex.ClientUnity.Core;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.World
{
	/// <summary>
	/// A teleport with the item, on a start of its own, as it moves the home city that the other world tests start
	/// from.
	/// </summary>
	public class TeleportTests : IClassFixture<WorldGameFixture>
	{
		private readonly WorldGameFixture game;

		public TeleportTests(WorldGameFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void CityIsTeleportedWithTheItemToAFreeTileOnly()
		{
			game.ShowWorldAtHome();
			// a tile with a city on it offers no teleport
			Assert.False(game.SelectTile(54, 47, WorldActionType.Teleport).gameObject.activeSelf);

			game.Tap(game.SelectTile(46, 44, WorldActionType.Teleport).GetComponent<Button>());
			TeleportPanel panel = UIController.GetUIController().mainHudPanel.teleportPanel;
			Assert.Same(panel, GameStart.ShownPanel());
			game.Tap(panel.UseAndContinuePanel.GetComponentInChildren<Button>());
			Assert.True(game.RunUntil(() => game.Player.GetHome().X == 46 && game.Player.GetHome().Y == 44));
			Assert.False(game.Player.Inventory.HasItem("city_teleport"));
			lock (game.Server.State.Lock)
				Assert.Equal(46, (int)game.Server.State.Player["cities"][0]["x"]);
		}
	}
}
