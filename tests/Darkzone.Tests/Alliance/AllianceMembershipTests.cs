using System.Linq;
using Darkzone.Tests.Start;
using MeltaTro.UI;
using UnityEngine.UI;
using UnityEngine;
using Xunit;

namespace Darkzone.Tests.Alliance
{
	/// <summary>
	/// Finding an alliance from the HUD's alliance button (the recommended list; a search, a too short one
	/// refused; a row's alliance looked up in its join screen), joining it (a closed one takes no one) and
	/// leaving it from the settings menu, confirmed in the box the menu shows.
	/// </summary>
	public class AllianceMembershipTests : IClassFixture<GameStartFixture>
	{
		private readonly GameStartFixture game;

		public AllianceMembershipTests(GameStartFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void FindingAndJoiningAnOpenAlliance_NotAClosedOne_ThenLeavingIt()
		{
			AllianceRecommendedPanel recommended = UIController.GetUIController().allianceRecommendPanel;
			AllianceHud.AllianceButton().onClick.Invoke();
			Assert.True(game.RunUntil(() => Rows(recommended).Length == 2));
			Assert.Equal(new[] { "Iron Wolves", "Red Sun" }, Rows(recommended).Select(row => row.allianceName.text).OrderBy(name => name));
			// One letter is shorter than any name or tag may be: the search button is off.
			recommended.searchField.text = "I";
			Assert.False(recommended.searchButton.interactable);

			AllianceJoinPanel join = View(recommended, "silent");
			Assert.True(game.RunUntil(() => join.allianceName.text == "Silent Order (SLNT)"));
			Assert.Equal("No new members", join.allianceDescription.text);
			join.joinButton.onClick.Invoke();
			game.RunUntil(() => game.Player.HasAlliance(), 1);
			Assert.False(game.Player.HasAlliance());

			join.backButton.onClick.Invoke();
			join = View(recommended, "wolves");
			Assert.True(game.RunUntil(() => join.allianceName.text == "Iron Wolves (IRW)"));
			join.joinButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => game.Player.HasAlliance()));
			Assert.Equal(501, game.Player.allianceUID.GetUniqueId());

			// The HUD's alliance button: a press closes the alliance windows open, the next opens the member's own.
			AllianceInformationPanel information = recommended.allianceInformationPanelScript;
			Assert.True(game.RunUntil(() =>
			{
				if (!information.isActiveAndEnabled)
					AllianceHud.AllianceButton().onClick.Invoke();
				return information.isActiveAndEnabled;
			}));
			information.settingsButton.onClick.Invoke();
			information.allianceSettingsMenuPanel.leaveAllianceButton.onClick.Invoke();
			NotificationBox box = null;
			Assert.True(game.RunUntil(() => (box = Object.FindObjectOfType<NotificationBox>()) != null));
			// The box's buttons: cancel, then ok.
			box.buttonPanel.GetComponentsInChildren<Button>().Last().onClick.Invoke();
			Assert.True(game.RunUntil(() => !game.Player.HasAlliance()));
			lock (game.Server.State.Lock)
				Assert.Equal(-1, (int)game.Server.State.Player["alliance"]);
		}

		private AllianceJoinPanel View(AllianceRecommendedPanel recommended, string search)
		{
			recommended.searchField.text = search;
			recommended.searchButton.onClick.Invoke();
			ScrollElementAlliance row = null;
			Assert.True(game.RunUntil(() => (row = Rows(recommended).FirstOrDefault(r => r.allianceName.text.ToLower().Contains(search))) != null));
			row.allianceView.onClick.Invoke();
			return recommended.allianceJoinPanelScript;
		}

		private static ScrollElementAlliance[] Rows(AllianceRecommendedPanel recommended)
		{
			return recommended.scrollView.GetComponentsInChildren<ScrollElementAlliance>();
		}
	}
}
