using System.Linq;
using Darkzone.Tests.Start;
using MeltaTro.Data;
using Xunit;

namespace Darkzone.Tests.Alliance
{
	/// <summary>
	/// The leader's actions on the members listed in the alliance's information screen, through a
	/// member's profile: promoting one, demoting another and kicking it (only once the kick is ticked as
	/// meant).
	/// </summary>
	public class AllianceMemberTests : IClassFixture<SilentOrderLeaderStart>
	{
		private readonly SilentOrderLeaderStart game;

		public AllianceMemberTests(SilentOrderLeaderStart game)
		{
			this.game = game;
		}

		[Fact]
		public void TheLeader_PromotesAMember_DemotesAnother_AndKicksIt()
		{
			UIController controller = UIController.GetUIController();
			AllianceHud.AllianceButton().onClick.Invoke();
			AllianceInformationPanel information = controller.allianceRecommendPanel.allianceInformationPanelScript;
			Assert.True(game.RunUntil(() => Row(information, "Vale") != null && Row(information, "Quill") != null));

			// The profile shows the member's rank and the leader's buttons once the member's lookup has come.
			PlayerProfileCompact profile = controller.playerProfileCompact;
			Row(information, "Vale").openMenuButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => Shown(profile, "Vale")));
			Assert.Equal("Member", profile.allianceRankLabel.text);
			Assert.True(profile.allianceLeaderPromoteButton.gameObject.activeInHierarchy);
			profile.allianceLeaderPromoteButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => profile.allianceRankLabel.text == "Rank2"));
			profile.closeButton.onClick.Invoke();

			Assert.True(game.RunUntil(() => Row(information, "Quill") != null));
			Row(information, "Quill").openMenuButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => Shown(profile, "Quill")));
			Assert.Equal("Rank2", profile.allianceRankLabel.text);
			profile.allianceLeaderDemoteButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => profile.allianceRankLabel.text == "Member"));
			profile.allianceLeaderKickButton.onClick.Invoke();
			AllianceKickConfirmationPanel kick = profile.kickConfirmationPanel;
			// Not ticked as meant: no kick is sent.
			kick.kickButton.onClick.Invoke();
			game.RunUntil(() => false, 1);
			Assert.NotNull(Member("Quill"));
			kick.checkboxButton.onClick.Invoke();
			kick.kickButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => Member("Quill") == null));
		}

		private static ScrollElementAllianceMember Row(AllianceInformationPanel information, string name)
		{
			return information.scrollView.GetComponentsInChildren<ScrollElementAllianceMember>().FirstOrDefault(row => row.playerName.text == name);
		}

		/// <summary>
		/// The member's profile is shown with the member's own data (its lookup has come).
		/// </summary>
		private static bool Shown(PlayerProfileCompact profile, string name)
		{
			return profile.isActiveAndEnabled && profile.playerNameHeaderText.text == name && !profile.hqSpinner.gameObject.activeSelf;
		}

		private Player Member(string name)
		{
			return game.Session.GetAllianceSystemCache().GetContainer(503).LookupMembers().FirstOrDefault(member => member.Name == name);
		}
	}
}
