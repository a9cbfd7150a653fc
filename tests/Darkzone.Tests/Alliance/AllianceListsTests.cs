using Darkzone.Tests.Start;
using Xunit;

namespace Darkzone.Tests.Alliance
{
	/// <summary>
	/// The leader's message of the day, from the alliance's information screen: a message longer than the
	/// schema allows is refused, the window stays open and nothing reaches the server.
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
			AllianceRecommendedPanel recommended = UIController.GetUIController().allianceRecommendPanel;
			AllianceInformationPanel information = recommended.allianceInformationPanelScript;
			Assert.True(game.RunUntil(() =>
			{
				if (!information.isActiveAndEnabled)
					recommended.OnAllianceButtonClick();
				return information.isActiveAndEnabled;
			}));
			Assert.True(game.RunUntil(() => information.allianceName.text.Contains("Silent Order") && information.motdEdit.gameObject.activeInHierarchy));

			information.motdEdit.onClick.Invoke();
			AllianceEditBulletinBoardPanel bulletin = information.allianceEditBulletinBoardPanel;
			Assert.True(game.RunUntil(() => bulletin.isActiveAndEnabled));
			bulletin.inputField.text = new string('x', 257);
			bulletin.OnSaveClick();
			game.RunUntil(() => false, 1);

			Assert.True(bulletin.isActiveAndEnabled);
			Assert.Equal("", game.Player.NetworkAlliance.MessageOfTheDay ?? "");
			lock (game.Server.State.Lock)
				Assert.Contains("\"motd\":\"\"", game.Server.Commands.Execute(game.Server.State, 0, "/alliance/lookup", new GameServerStandIn.FormParams("lookup_uid=503")));
		}
	}
}
