using Darkzone.Tests.Start;
using Xunit;

namespace Darkzone.Tests.Alliance
{
	/// <summary>
	/// The leader's message of the day, from the alliance's information screen: a message longer than the
	/// schema allows is refused, the window stays open and nothing reaches the server. The screen shows the
	/// mothership's button only to the alliance that holds it.
	/// </summary>
	public class AllianceListsTests : IClassFixture<SilentOrderLeaderStart>
	{
		private readonly SilentOrderLeaderStart game;

		public AllianceListsTests(SilentOrderLeaderStart game)
		{
			this.game = game;
		}

		[Fact]
		public void TheMessageOfTheDay_TooLong_IsRefused()
		{
			AllianceInformationPanel information = UIController.GetUIController().allianceRecommendPanel.allianceInformationPanelScript;
			AllianceHud.AllianceButton().onClick.Invoke();
			Assert.True(game.RunUntil(() => information.allianceName.text.Contains("Silent Order") && information.motdEdit.gameObject.activeInHierarchy));
			// Silent Order holds no mothership: the screen hides its button once the realm's securables come.
			Assert.True(game.RunUntil(() => !information.mothershipButton.button.gameObject.activeSelf));

			information.motdEdit.onClick.Invoke();
			AllianceEditBulletinBoardPanel bulletin = information.allianceEditBulletinBoardPanel;
			Assert.True(game.RunUntil(() => bulletin.isActiveAndEnabled));
			bulletin.inputField.text = new string('x', 257);
			AllianceHud.Save(bulletin).onClick.Invoke();
			game.RunUntil(() => false, 1);

			Assert.True(bulletin.isActiveAndEnabled);
			Assert.Equal("", game.Player.NetworkAlliance.MessageOfTheDay ?? "");
			lock (game.Server.State.Lock)
				Assert.Contains("\"motd\":\"\"", game.Server.Commands.Execute(game.Server.State, 0, "/alliance/lookup", new GameServerStandIn.FormParams("lookup_uid=503")));
		}
	}
}
