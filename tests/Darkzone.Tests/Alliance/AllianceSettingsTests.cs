using System.Linq;
using Darkzone.Tests.Start;
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Alliance
{
	/// <summary>
	/// The leader's settings, from the alliance's information screen: a new name and tag (bought with the
	/// rename item), the description and the bulletin board, the non-aggression pacts (made from an
	/// alliance's screen, which the rankings show), the invites (sent from a player's profile), and the ranks'
	/// info window.
	/// </summary>
	public class AllianceSettingsTests : IClassFixture<SilentOrderLeaderStart>
	{
		private readonly SilentOrderLeaderStart game;
		/// <summary>
		/// The alliance's own information screen, taken from the controller once; every helper and
		/// test works on this same panel object.
		/// </summary>
		private readonly AllianceInformationPanel information;

		public AllianceSettingsTests(SilentOrderLeaderStart game)
		{
			this.game = game;
			information = UIController.GetUIController().allianceRecommendPanel.allianceInformationPanelScript;
			// xUnit makes a new instance for each test, so every test begins here, on the
			// alliance's own screen.
			OpenOwnAlliance();
			// The screen shows the alliance once the server has answered its lookup.
			Assert.True(game.RunUntil(() => game.Session.GetAllianceSystemCache().GetContainer(503).GetCachedAllianceWithoutLookup() != null));
		}

		[Fact]
		public void Renaming_RefusesATakenTag_ThenBuysAndUsesTheRenameItem()
		{
			AllianceSettingsMenuPanel settings = Settings();
			settings.editNameAndTagButton.button.onClick.Invoke();
			AllianceRenamePanel rename = settings.changeNamePanel;
			Assert.True(game.RunUntil(() => rename.isActiveAndEnabled));
			Host.Frame();

			Enter(rename.allianceNameInput, "Quiet Order");
			// IRW is Iron Wolves' tag (their join screen shows "Iron Wolves (IRW)"), so the tag is
			// taken while the name is free.
			Enter(rename.allianceTagInput, "IRW");
			Assert.True(game.RunUntil(() => !rename.allianceTagInput.IsUnique() && rename.allianceNameInput.IsUnique()));
			rename.renamePanel.buyItemButton.onClick.Invoke();
			// With a taken tag the buy button shows the not-unique notice at once and buys
			// nothing.
			Assert.True(rename.notUniqueTagLitePanel.gameObject.activeSelf);

			// A free tag lets the same button buy the rename item and apply the name and tag, seen
			// first in the client's copy and then on the screen.
			Enter(rename.allianceTagInput, "QUIE");
			Assert.True(game.RunUntil(() => rename.allianceTagInput.IsUnique()));
			rename.renamePanel.buyItemButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => Own().Name == "Quiet Order"));
			Assert.Equal("QUIE", Own().Tag);
			Assert.True(game.RunUntil(() => information.allianceName.text.Contains("Quiet Order")));
		}

		[Fact]
		public void TheDescriptionAndTheBulletinBoard_AreEdited()
		{
			AllianceSettingsMenuPanel settings = Settings();
			settings.editDescriptionButton.button.onClick.Invoke();
			AllianceDescriptionChangePanel description = settings.changeDescriptionPanel;
			Assert.True(game.RunUntil(() => description.isActiveAndEnabled));
			Host.Frame();

			// An empty description is refused, in a box the player closes.
			description.descriptionInput.text = "";
			description.confirmButton.onClick.Invoke();
			ConfirmBox();
			// "No new members" is Silent Order's description as the realm's data gives it (its
			// join screen shows the same text), so the empty one was not saved.
			Assert.Equal("No new members", Own().Description);

			description.descriptionInput.text = "Quiet, and ready";
			description.confirmButton.onClick.Invoke();
			// Read right after the click, without RunUntil: the client's copy holds the new
			// description at once.
			Assert.Equal("Quiet, and ready", Own().Description);

			// The information screen must show again before its bulletin board button is pressed.
			Assert.True(game.RunUntil(() => information.isActiveAndEnabled));
			information.motdEdit.onClick.Invoke();
			AllianceEditBulletinBoardPanel bulletin = information.allianceEditBulletinBoardPanel;
			Assert.True(game.RunUntil(() => bulletin.isActiveAndEnabled));
			bulletin.inputField.text = "Muster at dawn";
			AllianceHud.Save(bulletin).onClick.Invoke();
			// The screen's text and the server's copy are waited for separately; the server's motd
			// may come later than the screen.
			Assert.True(game.RunUntil(() => information.motdText.text == "Muster at dawn"));
			Assert.True(game.RunUntil(() => Server("/alliance/lookup", "lookup_uid=503").Contains("\"motd\":\"Muster at dawn\"")));
			Assert.Contains("\"description\":\"Quiet, and ready\"", Server("/alliance/lookup", "lookup_uid=503"));
		}

		[Fact]
		public void APact_IsMade_RefusedOverTheLimit_AndEnded()
		{
			AllianceJoinPanel iron = View("Iron Wolves");
			// On another alliance's screen the leader's join button proposes a non-aggression
			// pact, confirmed in a box.
			iron.joinButton.onClick.Invoke();
			ConfirmBox();
			// 501 is Iron Wolves' uid.
			Assert.True(game.RunUntil(() => Own().HasNapAlliance(501)));

			// One pact is the limit: another is refused.
			AllianceJoinPanel red = View("Red Sun");
			red.joinButton.onClick.Invoke();
			// The limit notice shows at once, with no wait.
			Assert.True(red.maxPactsLitePanel.activeSelf);

			// Rankings and join windows are open: OpenOwnAlliance presses the HUD button until the
			// own screen shows.
			OpenOwnAlliance();
			information.napButton.onClick.Invoke();
			AllianceNapPanel pacts = UIController.GetUIController().mainHudPanel.allianceNapPanel;
			ScrollElementAllianceNap pact = null;
			// The first pact row is Iron Wolves', the only pact made.
			Assert.True(game.RunUntil(() => (pact = pacts.scrollView.GetComponentsInChildren<ScrollElementAllianceNap>().FirstOrDefault()) != null));
			pact.removeButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => !Own().HasNapAlliance(501)));
		}

		[Fact]
		public void Inviting_RefusedWhileTheAllianceIsClosed_ThenSent()
		{
			PlayerProfileCompact profile = NomadsProfile();
			profile.neutralCanInviteInviteToAllianceButton.onClick.Invoke();
			// 1003 is Nomad's uid; no invite to it is in the alliance's lookup while the alliance
			// is closed.
			Assert.DoesNotContain("\"target\":1003", Server("/alliance/lookup", "lookup_uid=503"));

			profile.closeButton.onClick.Invoke();
			OpenOwnAlliance();
			AllianceSettingsMenuPanel settings = Settings();
			settings.allianceJoinSettingsButton.button.onClick.Invoke();
			AllianceChangeStatusPanel status = settings.changeStatusPanel;
			Assert.True(game.RunUntil(() => status.isActiveAndEnabled));
			// The closed toggle is turned off before the open one is turned on.
			status.closedToggle.isOn = false;
			status.openToggle.isOn = true;
			status.confirmButton.onClick.Invoke();
			// The confirm changes the client's copy at once.
			Assert.Equal(AllianceStatus.Open, Own().Status);

			NomadsProfile().neutralCanInviteInviteToAllianceButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => Server("/alliance/lookup", "lookup_uid=503").Contains("\"target\":1003")));
			Assert.Contains("\"status\":2", Server("/alliance/lookup", "lookup_uid=503"));
		}

		/// <summary>
		/// Nomad's profile, from the rankings' player power list, once its lookup has come.
		/// </summary>
		private PlayerProfileCompact NomadsProfile()
		{
			RankingsPanel rankings = Rankings(RealmTopListType.PlayerPower);
			LeaderboardRankPlayer nomad = null;
			// The row matched is the first whose name text contains "Nomad"; its single Button
			// opens the profile.
			Assert.True(game.RunUntil(() => (nomad = rankings.scrollingTransform.GetComponentsInChildren<LeaderboardRankPlayer>().FirstOrDefault(row => row.playerNameText.text.Contains("Nomad"))) != null));
			nomad.GetComponents<Button>().Single().onClick.Invoke();
			PlayerProfileCompact profile = UIController.GetUIController().playerProfileCompact;
			// The spinner is hidden once the profile's lookup has come, so the profile shows
			// Nomad's own buttons.
			Assert.True(game.RunUntil(() => profile.isActiveAndEnabled && profile.playerNameHeaderText.text == "Nomad" && !profile.hqSpinner.gameObject.activeSelf));
			return profile;
		}

		/// <summary>
		/// The rankings of a category, from the HUD's power button and the category's button.
		/// </summary>
		private RankingsPanel Rankings(RealmTopListType type)
		{
			MainHUDPanel hud = UIController.GetUIController().mainHudPanel;
			// The power button is pressed only when the categories don't show, so a later call
			// goes straight to the category's button.
			if (!hud.rankingsCategoryPanel.isActiveAndEnabled)
				hud.GetCurrentHUD().powerHUDPanel.GetComponents<Button>().Single().onClick.Invoke();
			Assert.True(game.RunUntil(() => hud.rankingsCategoryPanel.isActiveAndEnabled));
			// Single throws unless exactly one category button has the type.
			hud.rankingsCategoryPanel.GetComponentsInChildren<RankingsCategoryButton>().Single(button => button.toplistType == type).GetComponents<Button>().Single().onClick.Invoke();
			return hud.rankingsPanel;
		}

		/// <summary>
		/// The HUD's alliance button: a press closes the alliance windows open, the next opens the member's own.
		/// </summary>
		private void OpenOwnAlliance()
		{
			Assert.True(game.RunUntil(() =>
			{
				// A press may only close the alliance windows open, so the button is pressed again
				// on every check while the own screen is hidden.
				if (!information.isActiveAndEnabled)
					AllianceHud.AllianceButton().onClick.Invoke();
				return information.isActiveAndEnabled;
			}));
		}

		[Fact]
		public void TheRanksInfo_OpensFromTheSettings_AndClosesToTheAlliancesFirstWindow()
		{
			AllianceSettingsMenuPanel settings = Settings();
			settings.allianceRanksButton.button.onClick.Invoke();
			Assert.True(game.RunUntil(() => settings.viewRanksPanel.isActiveAndEnabled));
			// The ranks panel's only button is its close button.
			settings.viewRanksPanel.GetComponentsInChildren<Button>().Single().onClick.Invoke();
			// Closing goes past the settings menu as well, back to the information screen.
			Assert.True(game.RunUntil(() => !settings.viewRanksPanel.isActiveAndEnabled && !settings.isActiveAndEnabled));
			Assert.Same(information, GameStart.ShownPanel());
		}

		private AllianceSettingsMenuPanel Settings()
		{
			// The settings button is on the information screen, which must be showing.
			information.settingsButton.onClick.Invoke();
			AllianceSettingsMenuPanel settings = information.allianceSettingsMenuPanel;
			Assert.True(game.RunUntil(() => settings.isActiveAndEnabled));
			return settings;
		}

		private MeltaTro.Data.Alliance Own()
		{
			return game.Player.NetworkAlliance;
		}

		/// <summary>
		/// An alliance's screen, from its row in the rankings' alliance power list.
		/// </summary>
		private AllianceJoinPanel View(string name)
		{
			RankingsPanel rankings = Rankings(RealmTopListType.AlliancePower);
			LeaderboardRankAlliance row = null;
			// The name must match the row's text exactly.
			Assert.True(game.RunUntil(() => (row = rankings.scrollingTransform.GetComponentsInChildren<LeaderboardRankAlliance>().FirstOrDefault(r => r.allianceNameText.text == name)) != null));
			row.GetComponents<Button>().Single().onClick.Invoke();
			AllianceJoinPanel join = UIController.GetUIController().allianceJoinPanel;
			// The join screen shows "Name (TAG)", so its text is matched by its start, and the
			// join button must be interactable before it is pressed.
			Assert.True(game.RunUntil(() => join.isActiveAndEnabled && join.allianceName.text.StartsWith(name) && join.joinButton.interactable));
			return join;
		}

		private void ConfirmBox()
		{
			NotificationBox box = null;
			Assert.True(game.RunUntil(() => (box = UnityEngine.Object.FindObjectOfType<NotificationBox>()) != null));
			// The box's last button is ok.
			box.buttonPanel.GetComponentsInChildren<Button>().Last().onClick.Invoke();
		}

		private string Server(string command, string parameters)
		{
			// The command runs under the state's lock, the same one every direct read of the
			// server state in these tests takes.
			lock (game.Server.State.Lock)
				return game.Server.Commands.Execute(game.Server.State, 0, command, new GameServerStandIn.FormParams(parameters));
		}

		private static void Enter(InputFieldCustomised input, string text)
		{
			input.text = text;
			// onEndEdit is invoked by hand, as when the player leaves the field; the rename test
			// then waits for IsUnique to follow the text.
			input.onEndEdit.Invoke(text);
		}
	}
}
