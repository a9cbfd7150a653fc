/*
 * Drives the alliance create screen through its UI: the HUD's alliance button, then the
 * recommended panel's create button, opens it. Each name is entered with Enter, and the test waits
 * with RunUntil for the uniqueness answer before pressing create. A taken name must leave the
 * player without an alliance; a free one must found it on both client and server.
 */
using Darkzone.Tests.Start;
using MeltaTro.Data;
using UnityEngine.StandIn;
using Xunit;

namespace Darkzone.Tests.Alliance
{
	/// <summary>
	/// Founding an alliance from the HUD's alliance button: the create screen checks the name and tag with
	/// the server and refuses a taken one; a free name and tag found the alliance, for the premium cost.
	/// </summary>
	public class AllianceCreateTests : IClassFixture<GameStartFixture>
	{
		private readonly GameStartFixture game;

		public AllianceCreateTests(GameStartFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void CreatingAnAlliance_RefusesATakenName_ThenFoundsIt()
		{
			AllianceRecommendedPanel recommended = UIController.GetUIController().allianceRecommendPanel;
			AllianceHud.AllianceButton().onClick.Invoke();
			recommended.createButton.onClick.Invoke();
			AllianceCreatePanel create = recommended.allianceCreatePanelScript;
			Assert.True(game.RunUntil(() => create.isActiveAndEnabled));
			Host.Frame();

			Enter(create.allianceNameInput, "Iron Wolves");
			Enter(create.allianceTagInput, "STAR");
			Assert.True(game.RunUntil(() => !create.allianceNameInput.IsUnique()));
			create.createButton.onClick.Invoke();
			Assert.True(create.notUniqueNameLitePanel.gameObject.activeSelf);
			Assert.False(game.Player.HasAlliance());

			// Read after the refused attempt, so the later drop of 50 is charged by the successful
			// create alone.
			long shards = game.Player.CurrencySet.Get(Currency.PremiumCurrency).Quantity;
			Enter(create.allianceNameInput, "Star Forge");
			Assert.True(game.RunUntil(() => create.allianceNameInput.IsUnique()));
			create.createButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => game.Player.HasAlliance()));
			Assert.Equal("Star Forge", game.Player.NetworkAlliance.Name);
			Assert.Equal("STAR", game.Player.NetworkAlliance.Tag);
			Assert.Equal(shards - 50, game.Player.CurrencySet.Get(Currency.PremiumCurrency).Quantity);
			// The server state is read under its lock; the player's alliance field must hold the
			// new alliance's id.
			lock (game.Server.State.Lock)
				Assert.Equal(game.Player.allianceUID.GetUniqueId(), (long)game.Server.State.Player["alliance"]);
		}

		private static void Enter(InputFieldCustomised input, string text)
		{
			// After the text is set, onEndEdit is invoked so that code listening for a finished
			// edit sees the new text.
			input.text = text;
			input.onEndEdit.Invoke(text);
		}
	}
}
