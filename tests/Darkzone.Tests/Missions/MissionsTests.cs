using System.Linq;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using Darkzone.Tests.Start;
using UI.Windows.ShardReactor;
using GameServerStandIn;
using LitJson;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Missions
{
	/// <summary>
	/// The game started for a player past the new-player tutorials, with an airstrip and a new dropship
	/// (level 0, its class not yet chosen) beside its first.
	/// </summary>
	public class MissionsGameFixture : GameStartFixture
	{
		/// <summary>
		/// The base constructor calls this after it adds the headquarters and before
		/// GameStart.Begin, so everything set here is what the client receives when it logs in.
		/// </summary>
		protected override void Arrange(GameServer server)
		{
			lock (server.State.Lock)
			{
				// This replaces the player's whole tutorials array rather than appending to it.
				server.State.Player["tutorials"] = JsonMapper.ToObject("[{\"subtype\":\"1_build_hq\",\"step\":2},{\"subtype\":\"2_main_objective\",\"step\":3},"
						+ "{\"subtype\":\"4_level_headquarters\",\"step\":6},{\"subtype\":\"5_resource_collection\",\"step\":2},"
						+ "{\"subtype\":\"6_barracks_and_troop_production\",\"step\":4},{\"subtype\":\"8_research_lab_and_scouting_skill\",\"step\":3}]");
				// an airstrip on its plot, whose hangar bay holds the carriers
				server.State.Player["cities"][0]["structures"].Add(JsonMapper.ToObject("{\"subtype\":\"airstrip\",\"uid\":3011,\"position\":0,\"level\":1}"));
				server.State.Player["cities"][0]["slots"].Add(JsonMapper.ToObject("{\"subtype\":\"slot9\",\"quantity\":1}"));
				// The new dropship is appended after the player's first carrier, so it sits at
				// index 1 of march_carriers; ServerCarrier(1) in the hangar test reads it there,
				// while the client looks it up by its id of 2.
				server.State.Player["march_carriers"].Add(JsonMapper.ToObject("{\"subtype\":\"carrier_basic\",\"id\":2,\"level\":0}"));
			}
		}
	}

	/// <summary>
	/// Because xUnit gives all of this class's tests one MissionsGameFixture, their effects
	/// accumulate: collected objectives, the claimed challenge, the consumed class-change item and
	/// carrier levels carry into whichever test runs next.
	/// </summary>
	public class MissionsTests : IClassFixture<MissionsGameFixture>
	{
		private readonly MissionsGameFixture game;

		public MissionsTests(MissionsGameFixture game)
		{
			this.game = game;
		}

		private static MainHUDPanel Hud { get { return UIController.GetUIController().mainHudPanel; } }

		/// <summary>
		/// The selector is applied to the server's player JSON under the lock. A null pick becomes
		/// -1, so a missing entry reads as lower than any real level or timestamp. A long value is
		/// returned as it is, and any other value is read through the int conversion and widened.
		/// </summary>
		private long ServerLong(System.Func<JsonData, JsonData> pick)
		{
			lock (game.Server.State.Lock)
			{
				JsonData value = pick(game.Server.State.Player);
				return value == null ? -1 : value.IsLong ? (long)value : (int)value;
			}
		}

		/// <summary>
		/// First throws if the player has no currency of that subtype, which fails the test rather
		/// than returning a value. The tests compare "currency4" against the client's Food and
		/// "currency1" against its Shards.
		/// </summary>
		private long ServerCurrency(string subtype)
		{
			return ServerLong(p => p["currencies"].Cast<JsonData>().First(c => (string)c["subtype"] == subtype)["quantity"]);
		}

		/// <summary>
		/// The result is null when no mission of that subtype exists; the daily-missions test
		/// relies on this to see a collected mission removed.
		/// </summary>
		private JsonData ServerMission(string subtype)
		{
			lock (game.Server.State.Lock)
				return game.Server.State.Player["missions"].Cast<JsonData>().FirstOrDefault(m => (string)m["subtype"] == subtype);
		}

		/// <summary>
		/// The missions window opened from the HUD's missions button.
		/// </summary>
		private static MissionPanel OpenMissionPanel()
		{
			Tap(Hud.GetCurrentHUD().missionHUDPanel.GetComponent<Button>());
			return Hud.missionPanel;
		}

		/// <summary>
		/// Taps the plot of the player's highest structure of a type, then one of the plot panel's buttons.
		/// </summary>
		internal static void TapPlot(StructureType structure, SlotButtonType action)
		{
			// The structure's plot is selected directly through the selection controller, rather
			// than by a touch on the scene. The frame that follows lets the plot panel show its
			// buttons before GetButton looks one up. The method is internal so the shard reactor
			// tests can use it too.
			SlotInstance plot = GameScene.Get().slotController.Get(Player.GetCurrentHome().GetHighestLevelStructureByBuildingType(structure));
			CitySelectionController.GetSelectionController().selection.SetSelectedObject(plot.gameObject);
			Host.Frame();
			Tap(Hud.GetCurrentHUD().plotPanel.GetButton(action));
		}

		internal static void Tap(Button button)
		{
			// Invoking onClick runs the listeners without any input event. The following frame
			// lets panels open or refresh before the caller inspects them.
			button.onClick.Invoke();
			Host.Frame();
		}

		/// <summary>
		/// A button that the scene holds under a screen, by its name.
		/// </summary>
		private static Button ButtonOf(Component screen, string name)
		{
			// Inactive children are searched too (true), so a button can be found while its screen
			// is hidden. First throws when no button has that name.
			return screen.GetComponentsInChildren<Button>(true).First(b => b.name == name);
		}

		[Fact]
		public void AnObjectivesRewardIsClaimedOnceAndTheListMovesOnToItsNextLevel()
		{
			// Switching to the daily tab and back to the main tab leaves the main list selected
			// however an earlier test in the class left the panel.
			MissionPanel panel = OpenMissionPanel();
			Tap(panel.dailyMissionsTabActive.GetComponent<Button>());
			Tap(panel.mainMissionsTabActive.GetComponent<Button>());
			// This is kept as a function so that every call searches the rows again, because the
			// list is rebuilt after a claim. Single fails if the barracks objective is listed zero
			// times or twice.
			System.Func<ComponentMissionExpanded> barracks = () => panel.mainMissionsTransform.GetComponentsInChildren<ComponentMissionExpanded>()
				.Single(r => r.GetObjective().Subtype == "objective_barracks");
			Assert.Equal("Build Barracks level 1", barracks().objectiveHeaderText.text);
			Assert.True(barracks().collectButton.gameObject.activeSelf);
			// These baselines are taken just before the claim, because earlier tests in the class
			// may have changed Food on both sides.
			long food = game.Player.CurrencySet.Quantity(CurrencyType.Food);
			long serverFood = ServerCurrency("currency4");

			Tap(barracks().collectButton);
			// ServerObjectiveLevel reads -1 until the server records the objective, so this waits
			// for the claim itself to land, for up to the default 10 seconds.
			Assert.True(game.RunUntil(() => ServerObjectiveLevel("objective_barracks") == 1));
			Assert.Equal(1, game.Player.GetObjective("objective_barracks").Level);
			Assert.Equal(food + 150, game.Player.CurrencySet.Quantity(CurrencyType.Food));
			Assert.Equal(serverFood + 150, ServerCurrency("currency4"));

			// the list moves on to the next level, not yet reached; a late second claim of the same level is refused
			// before it reaches the server
			Assert.Equal(2, barracks().GetLevel());
			// After the claim, the same row now shows the next level's header, and its collect
			// button is hidden because that level is not yet reached.
			Assert.Equal("Build Barracks level 2", barracks().objectiveHeaderText.text);
			Assert.False(barracks().collectButton.gameObject.activeSelf);
			// The task's Execute returning false means the client refused the claim of level 1 a
			// second time.
			Assert.False(new ObjectiveCollectTask("objective_barracks", 1).Execute());
			// The condition is never true, so this simply runs half a second of frames, giving any
			// command that was sent time to reach the server; the result is ignored. The checks
			// below then show that nothing changed.
			game.RunUntil(() => false, 0.5);
			Assert.Equal(1, ServerObjectiveLevel("objective_barracks"));
			Assert.Equal(food + 150, game.Player.CurrencySet.Quantity(CurrencyType.Food));
			Assert.Equal(serverFood + 150, ServerCurrency("currency4"));

			// each offered objective is collected in turn, the list moving on to its next level; every listed one is named
			System.Func<ComponentMissionExpanded[]> rows = () => panel.mainMissionsTransform.GetComponentsInChildren<ComponentMissionExpanded>();
			// The loop repeats until no row shows an active collect button. Each round claims the
			// first offered row, waits until the server holds that level, and checks the row now
			// shows level + 1. For example, claiming a row at level 1 must end with the server at
			// 1 and the row at 2.
			for (ComponentMissionExpanded offered; (offered = rows().FirstOrDefault(r => r.collectButton.gameObject.activeSelf)) != null; )
			{
				string subtype = offered.GetObjective().Subtype;
				int level = offered.GetLevel();
				Tap(offered.collectButton);
				Assert.True(game.RunUntil(() => ServerObjectiveLevel(subtype) == level));
				Assert.Contains(rows(), r => r.GetObjective().Subtype == subtype && r.GetLevel() == level + 1);
			}
			// The refinery objective at level 1 is among those the loop collected.
			Assert.Equal(1, ServerObjectiveLevel("objective_alloyrefinery"));
			// No listed header may be the localized text used for an unknown entry.
			Assert.DoesNotContain(rows(), r => r.objectiveHeaderText.text == LanguageContext.GetScriptLanguageEntry(TextUtils.unknownText, null));
		}

		/// <summary>
		/// First throws when the player has no contribution for that challenge id.
		/// </summary>
		private JsonData ServerContribution(long challenge)
		{
			lock (game.Server.State.Lock)
				return game.Server.State.Player["challenge_contrib"].Cast<JsonData>().First(c => (long)c["challenge"] == challenge);
		}

		[Fact]
		public void AnEndedChallengesStandingAndRankingsShowAndItsRewardsAreCollectedOnce()
		{
			ChallengePanel window = Hud.challengePanel;
			Tap(Hud.eventsHudPanel.GetComponent<Button>());
			// The events button opens the challenge window, and the past-challenges tab is then
			// selected within it.
			window.pastChallengesButton.GetButton().onClick.Invoke();

			// Inactive rows are included, and Single requires exactly one past challenge, which
			// the checks below expect to be 7001 at position 2.
			ComponentPanelPastChallenge past = window.pastChallengePanel.challengesScrollView.GetComponentsInChildren<ComponentPanelPastChallenge>(true).Single();
			Assert.Equal(7001, past.Challenge.UniqueId);
			Assert.EndsWith("2</b></color>", past.rankText.text);
			Assert.Equal("1 Rewards to Collect!", window.pastChallengePanel.previousChallengeInformation.text);
			Assert.True(past.claimReward.gameObject.activeSelf);

			past.smallLeaderboard.onClick.Invoke();
			// The leaderboard fills only after the small-leaderboard click has been answered, so
			// this waits before reading the names in their listed order.
			Assert.True(game.RunUntil(past.IsLeaderboardPopulated));
			Assert.Equal(new[] { "Raider", "Commander", "Nomad" },
				past.spawnArea.GetComponentsInChildren<ComponentPanelEventRankPlayer>(true).Select(r => r.rankPlayerName.text));

			long shards = game.Player.CurrencySet.Quantity(CurrencyType.Shards);
			long serverShards = ServerCurrency("currency1");
			past.claimReward.onClick.Invoke();
			// The server records both the position claim and tier 1; only then is its shard total
			// checked for the 40 that were granted.
			Assert.True(game.RunUntil(() => (bool)ServerContribution(7001)["claimed_position"] && (long)ServerContribution(7001)["claimed_tier"] == 1));
			Assert.Equal(serverShards + 40, ServerCurrency("currency1"));

			// the event's reward panel shows the position and grants what was won when it is closed
			ChallengeRewardPanel rewardPanel = Hud.challengeRewardPanel;
			Assert.True(rewardPanel.isActiveAndEnabled);
			Assert.Equal("2", rewardPanel.positionValue.text);
			// The client's shard quantity is compared only after the reward panel's collect button
			// has closed the panel.
			Tap(ButtonOf(rewardPanel, "Collect Button"));
			Assert.False(rewardPanel.isActiveAndEnabled);
			Assert.Equal(shards + 40, game.Player.CurrencySet.Quantity(CurrencyType.Shards));

			// the challenge shown again offers no second claim
			window.currentChallengesButton.GetButton().onClick.Invoke();
			// Switching away and back rebuilds the list. The old row can still be found until
			// Unity destroys it, so the search after the frame skips destroyed rows.
			window.pastChallengesButton.GetButton().onClick.Invoke();
			Host.Frame();
			past = window.pastChallengePanel.challengesScrollView.GetComponentsInChildren<ComponentPanelPastChallenge>(true).Single(r => !r.IsDestroyed());
			Assert.False(past.claimReward.gameObject.activeSelf);
			Assert.Equal("0 Rewards to Collect!", window.pastChallengePanel.previousChallengeInformation.text);
		}

		private long ServerObjectiveLevel(string subtype)
		{
			// The Where/Select/FirstOrDefault chain yields null when the objective is absent, and
			// ServerLong turns that into -1.
			return ServerLong(p => p["objectives"].Cast<JsonData>().Where(o => (string)o["subtype"] == subtype).Select(o => o["level"]).FirstOrDefault());
		}

		[Fact]
		public void DailyMissionsAreListedStartedAndCollected()
		{
			MissionPanel panel = OpenMissionPanel();
			// Selecting main and then daily leaves the daily tab active; the frame lets its rows
			// appear.
			panel.mainMissionsTabActive.GetComponent<Button>().onClick.Invoke();
			panel.dailyMissionsTabActive.GetComponent<Button>().onClick.Invoke();
			Host.Frame();

			ComponentPanelMissionDailyAlliance[] rows = panel.dailyMissionsTransform.GetComponentsInChildren<ComponentPanelMissionDailyAlliance>(true);
			// The names are sorted before they are compared, so the order of the rows doesn't
			// matter.
			Assert.Equal(new[] { "Recon Sweep", "Salvage Run" }, rows.Select(r => r.missionName.text).OrderBy(n => n));
			ComponentPanelMissionDailyAlliance recon = rows.Single(r => r.missionName.text == "Recon Sweep");
			ComponentPanelMissionDailyAlliance salvage = rows.Single(r => r.missionName.text == "Salvage Run");
			// The Mission object is kept so the test can later check that this exact instance left
			// the player's list.
			Mission reconMission = game.Player.GetMissions().Single(m => m.Subtype == "mission_recon_sweep");

			recon.dailyAllianceMissionStartButton.onClick.Invoke();
			// The server marks a started mission with complete_ts, so waiting for that key
			// confirms the start reached it.
			Assert.True(game.RunUntil(() => ServerMission("mission_recon_sweep").ContainsKey("complete_ts")));
			// one daily mission at a time: the second start is refused
			salvage.dailyAllianceMissionStartButton.onClick.Invoke();
			// With recon running, the start of Salvage Run has no effect, and that mission stays
			// unstarted.
			Assert.False(game.Player.GetMissions().Single(m => m.Subtype == "mission_salvage_run").IsStarted());

			long food = game.Player.CurrencySet.Quantity(CurrencyType.Food);
			long serverFood = ServerCurrency("currency4");
			// The wait allows up to 10 seconds for the mission to complete and for its button to
			// change to the collect text.
			Assert.True(game.RunUntil(() => reconMission.IsCompleted() && recon.dailyAllianceMissionStartButtonText.text == "Collect Reward", 10));
			recon.dailyAllianceMissionStartButton.onClick.Invoke();

			// The server drops a collected mission from the player's missions, so ServerMission
			// returns null.
			Assert.True(game.RunUntil(() => ServerMission("mission_recon_sweep") == null));
			Assert.Equal(food + 200, game.Player.CurrencySet.Quantity(CurrencyType.Food));
			Assert.Equal(serverFood + 200, ServerCurrency("currency4"));
			Assert.DoesNotContain(reconMission, game.Player.GetMissions());

			// the alliance missions are listed behind the blocker of a player without an alliance
			panel.allianceMissionsTabActive.GetComponent<Button>().onClick.Invoke();
			Host.Frame();
			// A player without an alliance still sees the alliance mission listed, with the
			// blocker shown over it.
			Assert.Equal(new[] { "Alliance Supply Drop" }, panel.allianceMissionsTransform.GetComponentsInChildren<ComponentPanelMissionDailyAlliance>(true).Select(r => r.missionName.text));
			Assert.True(panel.allianceMissionsBlocker.activeSelf);
		}

		[Fact]
		public void ADronesFinishedMissionIsCollectedAndANewOneStarted()
		{
			DroneDeploymentPanel panel = Hud.droneDeploymentPanel;
			TapPlot(StructureType.SatelliteUplink, SlotButtonType.Scan);
			// The result panel is what the scan button shows while a finished drone mission waits
			// to be collected.
			Assert.True(panel.missionResultPanel.activeSelf);
			Structure uplink = game.Player.GetHome().GetHighestLevelStructureByBuildingType(StructureType.SatelliteUplink);
			long food = game.Player.CurrencySet.Quantity(CurrencyType.Food);
			long serverFood = ServerCurrency("currency4");

			panel.collectRewardButton.onClick.Invoke();
			// The Food reward is checked only once the mission result panel is shown.
			Assert.True(game.RunUntil(() => GameStart.ShownPanel() == Hud.droneMissionResultPanel));
			Assert.Equal(food + 100, game.Player.CurrencySet.Quantity(CurrencyType.Food));
			Assert.Equal(serverFood + 100, ServerCurrency("currency4"));
			Assert.True(panel.missionSelectionPanel.activeSelf);

			// the mission types' help opens over the selection and closes back to what was shown
			BelsaNex.ClientUnity.Activity.Panel.IPanel shown = GameStart.ShownPanel();
			// The panel shown before the help is kept so the check after closing can confirm that
			// closing returns to it.
			Tap(ButtonOf(panel, "Help Button"));
			Assert.Equal(panel.missionHelpPanel, GameStart.ShownPanel());
			Tap(ButtonOf(panel.missionHelpPanel, "Close Button"));
			Assert.Equal(shown, GameStart.ShownPanel());

			// a 16-hour collect
			panel.radioButtons[1].onClick.Invoke();
			panel.dispatchButton.onClick.Invoke();
			// The key is checked before it is read, so the wait keeps going while the drone has no
			// target yet.
			Assert.True(game.RunUntil(() => ServerDrone(uplink).ContainsKey("target_mission_subtype") && (string)ServerDrone(uplink)["target_mission_subtype"] == "collect_16h"));
			Assert.True(panel.missionProgressPanel.activeSelf);
			Assert.Equal(Drone.DroneState.OnMission, uplink.Drone.GetState());
			// one mission at a time: a second dispatch is refused before it reaches the server
			Assert.False(new StartDroneTask(uplink, "collect_8h").Execute());
		}

		[Fact]
		public void ADronePowerCellShowsItsRechargeTimesAndIsResearched()
		{
			UIController ui = UIController.GetUIController();
			ResearchOverviewPanel overview = ui.researchOverviewPanel;
			// The research panel is opened from the lab plot, then the drone category, then the
			// first power cell.
			TapPlot(StructureType.ResearchLab, SlotButtonType.Research);
			Tap(overview.droneComponent.button);
			ResearchPanel drones = overview.dronePanel;
			Tap(drones.GetButton(ResearchType.drone_power_cell_1).buttonComponent);

			Tap(drones.extendedInfoSelectedButton);
			DronePowerCellExtendedInfoPanel info = Assert.IsType<DronePowerCellExtendedInfoPanel>(GameStart.ShownPanel());
			// The expected rows come from the game's own TimeUtils for 600 and 1200 seconds, so
			// the check holds whatever format that method uses.
			Assert.Equal(new[] { TimeUtils.GetTimeDurationText(600), TimeUtils.GetTimeDurationText(1200) },
				info.scrollView.GetComponentsInChildren<ScrollElement>().Select(row => row.dataFields[0].text));
			// Back(false) closes the info panel so the next step acts on the research panel again.
			ActivityManager.Back(false);

			// the confirm's extended info shows the same panel; the research is confirmed and reaches the server
			Tap(drones.bottomPanelSelected.doResearchButton);
			Tap(ui.baseConfirmPanel.extendedInfoButton);
			Assert.IsType<DronePowerCellExtendedInfoPanel>(GameStart.ShownPanel());
			ActivityManager.Back(false);
			Tap(ui.baseConfirmPanel.confirmButton);
			// Select yields null while the entry has no upgrade_ts, and ServerLong reads that as
			// -1, so the wait ends only when the server has set a timestamp.
			Assert.True(game.RunUntil(() => ServerLong(p => p["research"].Cast<JsonData>().Where(r => (string)r["subtype"] == "dronepowercell1")
				.Select(r => r.ContainsKey("upgrade_ts") ? r["upgrade_ts"] : null).FirstOrDefault()) > 0));
			Assert.True(game.Player.GetResearch().Single(r => r.Subtype == "dronepowercell1").IsUpgrading());

			// the running research's info opens from its progress bar, after another was selected
			Tap(drones.GetButton(ResearchType.drone_power_cell_2).buttonComponent);
			// Selecting power cell 2 changes the selected research. The research screen is then
			// left and reopened, so the progress bar's info must still show the running
			// dronepowercell1.
			ActivityManager.Back(false);
			Tap(overview.droneComponent.button);
			Tap(drones.extendedInfoProgressButton);
			info = Assert.IsType<DronePowerCellExtendedInfoPanel>(GameStart.ShownPanel());
			Assert.Equal("dronepowercell1", info.research?.Subtype);
			ActivityManager.Back(false);
		}

		[Fact]
		public void TheNewsOpensFromTheSettingsWithItsArticles()
		{
			NewsPanel news = Hud.newsPanel;
			// The settings panel is opened through the account tests' helper.
			Account.AccountTests.OpenSettings();
			Tap(ButtonOf(Hud.settingsPanel, "News Button"));

			Assert.Equal(news, GameStart.ShownPanel());
			// Single requires exactly one article in the news.
			NewsArticleComponent article = news.scrollview.GetComponentsInChildren<NewsArticleComponent>(true).Single();
			Assert.Equal("Welcome, Commander", article.articleHeader.text);
			Assert.Equal(new[] { "The darkness spreads", "New this week" },
				article.scrollview.GetComponentsInChildren<NewsArticleSectionComponent>(true).Select(s => s.header.text));
			// past the last article the news stays where it is
			float position = news.scrollRect.horizontalNormalizedPosition;
			Tap(ButtonOf(news, "Next Button"));
			Assert.Equal(position, news.scrollRect.horizontalNormalizedPosition);
			Tap(ButtonOf(news, "Close Button"));
			Assert.NotEqual(news, GameStart.ShownPanel());
		}

		/// <summary>
		/// Index 0 is the player's first carrier and index 1 is the dropship that Arrange appended.
		/// </summary>
		private JsonData ServerCarrier(int index = 0)
		{
			lock (game.Server.State.Lock)
				return game.Server.State.Player["march_carriers"][index];
		}

		[Fact]
		public void ACarriersClassIsChangedWithTheItemAndTheCarrierUpgraded()
		{
			HangerBayPanel hangar = Hud.hangarBayPanel;
			// The first carrier starts with a stat value of +0%.
			TapPlot(StructureType.Airstrip, SlotButtonType.Hangarbay);
			Assert.Equal(hangar, GameStart.ShownPanel());
			Carrier carrier = game.Player.GetMarchCarriers()[0];
			Assert.Equal("+0%", hangar.stat1ValueText.text);

			// the class changed with the one change item held
			hangar.changeClassButton.onClick.Invoke();
			// Among the alternate classes offered, the single option whose carrier subtype is
			// "combat" is chosen.
			HangarClassOptionPanel combat = hangar.changeClassPanel.alternateClassPanels.Select(o => o.GetComponent<HangarClassOptionPanel>()).Single(o => o.Carrier.Subtype == "combat");
			combat.clickableButton.onClick.Invoke();
			hangar.changeClassPanel.useButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => (string)ServerCarrier()["subtype"] == "combat"));
			Assert.Equal("combat", carrier.Subtype);
			// The change used the player's only class-change item, which the later offer of a
			// premium-only change depends on.
			Assert.Equal(0, game.Player.Inventory.Quantity("carrier_change"));
			Assert.Equal(hangar, GameStart.ShownPanel());
			Assert.Equal("March Combat Modifier", hangar.stat1LabelText.text);
			Assert.Equal("+10%", hangar.stat1ValueText.text);
			// without another item the change is offered for premium currency only
			hangar.changeClassButton.onClick.Invoke();
			// With no change item left, the use button is hidden and only buy-and-use is offered.
			Assert.False(hangar.changeClassPanel.useButton.gameObject.activeSelf);
			Assert.True(hangar.changeClassPanel.buyAndUseButton.gameObject.activeSelf);
			Tap(ButtonOf(hangar.changeClassPanel, "Back Button"));

			// The alloy baseline is taken just before the upgrade, which must cost exactly 200.
			long alloy = game.Player.CurrencySet.Quantity(CurrencyType.Alloy);
			hangar.upgradeButton.onClick.Invoke();
			hangar.upgradePanel.upgradeButton.onClick.Invoke();
			// The carrier goes from level 1 to 2 on the server; the client's Carrier object must
			// follow.
			Assert.True(game.RunUntil(() => (int)ServerCarrier()["level"] == 2));
			Assert.Equal(2, carrier.Level);
			Assert.Equal(alloy - 200, game.Player.CurrencySet.Quantity(CurrencyType.Alloy));
		}

		[Fact]
		public void ANewDropshipsClassIsChosenInTheHangarAndTheDropshipUnlocked()
		{
			HangerBayPanel hangar = Hud.hangarBayPanel;
			TapPlot(StructureType.Airstrip, SlotButtonType.Hangarbay);
			// The row for carrier id 2, the level-0 dropship from Arrange, is selected before
			// Upgrade is tapped.
			Tap(hangar.scrollView.GetComponentsInChildren<ComponentPanelDropship>().Single(r => r.Carrier.Id == 2).clickableArea);
			// For this dropship, whose class isn't chosen yet, Upgrade opens the class chooser
			// rather than the upgrade panel.
			Tap(hangar.upgradeButton);
			HangarBayChooseDropshipClassPanel choose = hangar.chooseClassPanel;
			Assert.Equal(choose, GameStart.ShownPanel());

			// The option at index 2 is the contest class, as the name shown and the server subtype
			// confirm.
			Tap(choose.carrierTypes[2].GetComponent<ComponentPanelCarrierSpecialisationButton>().clickableArea);
			Assert.Equal("Contest Dropship", choose.currentName.text);
			Tap(choose.upgradeButton);

			// Choosing the class also unlocks the dropship, so the server sets both its subtype
			// and level 1.
			Assert.True(game.RunUntil(() => (string)ServerCarrier(1)["subtype"] == "contest" && (int)ServerCarrier(1)["level"] == 1));
			Assert.Equal(1, game.Player.GetCarrier(2).Level);
			Assert.Equal(hangar, GameStart.ShownPanel());
			Assert.Equal("+5%", hangar.stat1ValueText.text);
		}

		private JsonData ServerDrone(Structure structure)
		{
			// The structure is matched by uid, and its drone JSON is returned; First throws when
			// no structure has that uid.
			lock (game.Server.State.Lock)
				return game.Server.State.Player["cities"][0]["structures"].Cast<JsonData>().First(s => (long)s["uid"] == structure.GetUidObject().GetUniqueId())["drone"];
		}
	}

	/// <summary>
	/// The rewards a returning player meets at the start: the daily reward, shown as the scene comes up.
	/// </summary>
	public class DailyRewardTests : IClassFixture<MissionsGameFixture>
	{
		private readonly MissionsGameFixture game;

		public DailyRewardTests(MissionsGameFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void TheDailyRewardIsShownAtTheStartCollectedOnceAndNotDoubledWithoutAVideo()
		{
			DailyRewardPanel panel = UIController.GetUIController().mainHudPanel.dailyRewardPanel;
			// The daily reward panel opens on its own as the scene comes up, so the test only
			// waits for it.
			Assert.True(game.RunUntil(() => GameStart.ShownPanel() == panel));
			long alloy = game.Player.CurrencySet.Quantity(CurrencyType.Alloy);

			// no video to watch: the player is told, and the reward stays single
			panel.watchVideoButton.onClick.Invoke();
			// The box is assigned inside the wait's condition, so after the wait it holds the
			// notification that was shown.
			MeltaTro.UI.NotificationBox box = null;
			Assert.True(game.RunUntil(() => (box = GameStart.ShownPanel() as MeltaTro.UI.NotificationBox) != null));
			box.closeButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => GameStart.ShownPanel() == panel));

			panel.collectButton.onClick.Invoke();
			// The server stamps last_daily_reward_ts when the reward is collected, and this
			// ServerLong reads it with a direct long conversion.
			Assert.True(game.RunUntil(() => ServerLong(p => p["last_daily_reward_ts"]) > 0));
			Assert.Equal(alloy + 200, game.Player.CurrencySet.Quantity(CurrencyType.Alloy));
			Assert.NotEqual(panel, GameStart.ShownPanel());
			// After the collect, the panel can't be opened again and a next reward time is set.
			Assert.False(game.Player.CanOpenDailyRewardPanel());
			Assert.True(game.Player.GetNextDailyRewardTime() > 0);
		}

		private long ServerLong(System.Func<JsonData, JsonData> pick)
		{
			lock (game.Server.State.Lock)
				return (long)pick(game.Server.State.Player);
		}
	}

	/// <summary>
	/// The missions' game for a player with the daily shard booster (a reward each day for ten more days) whose
	/// daily reward of today is collected.
	/// </summary>
	public class ShardBoosterGameFixture : MissionsGameFixture
	{
		/// <summary>
		/// The base Arrange runs first so the tutorials, airstrip and dropship stay in place. The
		/// booster state is then added on top of them.
		/// </summary>
		protected override void Arrange(GameServer server)
		{
			base.Arrange(server);
			lock (server.State.Lock)
			{
				// Today's daily reward is marked as collected, so the booster panel is what the
				// start shows.
				server.State.Player["last_daily_reward_ts"] = Answer.Now();
				server.State.Player["bonus_daily_reward"] = "reward_daily_shard_booster";
				// The expiry lies ten days of 86,400 each past now, which is 864,000 beyond
				// Answer.Now().
				server.State.Player["bonus_daily_expire_ts"] = Answer.Now() + 10 * 86400;
			}
		}
	}

	public class ShardBoosterTests : IClassFixture<ShardBoosterGameFixture>
	{
		private readonly ShardBoosterGameFixture game;

		public ShardBoosterTests(ShardBoosterGameFixture game)
		{
			this.game = game;
		}

		private long ServerShards()
		{
			lock (game.Server.State.Lock)
				return (long)game.Server.State.Player["currencies"].Cast<JsonData>().First(c => (string)c["subtype"] == "currency1")["quantity"];
		}

		[Fact]
		public void TheDailyShardBoosterIsShownAtTheStartAndItsShardsCollected()
		{
			DailyShardBoosterRewardPanel panel = UIController.GetUIController().mainHudPanel.dailyShardBoosterRewardPanel;
			// The booster panel opens by itself at the start and offers 20 shards.
			Assert.True(game.RunUntil(() => GameStart.ShownPanel() == panel));
			Assert.Equal("20", panel.valueText.text);
			long shards = game.Player.CurrencySet.Quantity(CurrencyType.Shards);
			long serverShards = ServerShards();

			// The Tap helper from MissionsTests is used so that a frame runs after the click.
			MissionsTests.Tap(panel.GetComponentsInChildren<Button>(true).First(b => b.name == "Collect Button"));

			// The wait ends only when the server total is exactly 20 higher than its baseline.
			Assert.True(game.RunUntil(() => ServerShards() == serverShards + 20));
			Assert.Equal(shards + 20, game.Player.CurrencySet.Quantity(CurrencyType.Shards));
			Assert.NotEqual(panel, GameStart.ShownPanel());
			// Once collected, the bonus reward can't be collected again.
			Assert.False(game.Player.CanCollectBonusReward());
		}
	}

	/// <summary>
	/// The missions' game for a player whose account is linked to the social platform, with a shard condenser.
	/// </summary>
	public class ShardReactorGameFixture : MissionsGameFixture
	{
		protected override void Arrange(GameServer server)
		{
			base.Arrange(server);
			lock (server.State.Lock)
			{
				// The player's account is linked to the same id that the sign-in later reports
				// through SDK_LOCAL_USER.
				server.State.Player["facebook_id"] = "fb-commander";
				server.State.Player["cities"][0]["structures"].Add(JsonMapper.ToObject("{\"subtype\":\"shardcondenser\",\"uid\":3012,\"position\":0,\"level\":1}"));
				server.State.Player["cities"][0]["slots"].Add(JsonMapper.ToObject("{\"subtype\":\"slot13\",\"quantity\":1}"));
			}
		}
	}

	public class ShardReactorTests : IClassFixture<ShardReactorGameFixture>
	{
		/// <summary>
		/// The environment variable named here is what this test sets to make the social sign-in
		/// fail or succeed.
		/// </summary>
		private const string LocalUserSetting = "SDK_LOCAL_USER";
		private readonly ShardReactorGameFixture game;

		public ShardReactorTests(ShardReactorGameFixture game)
		{
			this.game = game;
		}

		private JsonData ServerFriend(long uid)
		{
			lock (game.Server.State.Lock)
				return game.Server.State.Player["friends"].Cast<JsonData>().FirstOrDefault(f => (long)f["target"] == uid);
		}

		private long ServerShards()
		{
			lock (game.Server.State.Lock)
				return (long)game.Server.State.Player["currencies"].Cast<JsonData>().First(c => (string)c["subtype"] == "currency1")["quantity"];
		}

		[Fact]
		public void TheFriendsPolledAfterTheSignInAreListedAndTheirShardsClaimed()
		{
			// The previous value is saved and restored in finally, because environment variables
			// are shared by the whole process.
			string previousUser = System.Environment.GetEnvironmentVariable(LocalUserSetting);
			try
			{
				MainHUDPanel hud = UIController.GetUIController().mainHudPanel;
				ShardCondenserPanel reactor = hud.shardReactorMainPanel;
				ShardReactorLoadingPanel loading = hud.shardReactorLoadingPanel;

				// the shard condenser plot's action, signed out of the social platform and its sign-in refused: the
				// player may retry
				Facebook.Unity.FB.LogOut();
				System.Environment.SetEnvironmentVariable(LocalUserSetting, null);
				MissionsTests.TapPlot(StructureType.ShardCondenser, SlotButtonType.Condenser);
				// Half a second of frames lets the failed sign-in settle; the never-true condition
				// only makes the time pass.
				game.RunUntil(() => false, 0.5);
				Assert.Equal(loading, GameStart.ShownPanel());
				Assert.True(loading.retryButton.gameObject.activeSelf);

				// After the local user is set to the account's id, the retry signs in and the
				// condenser panel opens.
				System.Environment.SetEnvironmentVariable(LocalUserSetting, "fb-commander:Commander");
				loading.retryButton.onClick.Invoke();
				Assert.True(game.RunUntil(() => GameStart.ShownPanel() == reactor));

				// Exactly one friend is active, target 1003, and its shard value appears only once
				// polling answers.
				ShardCondenserFriendElement nomad = reactor.activePlayerContent.GetComponentsInChildren<ShardCondenserFriendElement>(true).Single();
				Assert.Equal(1003, nomad.Friend.Target);
				Assert.True(game.RunUntil(() => nomad.claimButton.shardValueText.text == "20"));
				Assert.True(nomad.claimButton.claimButton.interactable && nomad.claimButton.claimButton.gameObject.activeInHierarchy);
				long shards = game.Player.CurrencySet.Quantity(CurrencyType.Shards);
				long serverShards = ServerShards();
				nomad.claimButton.claimButton.onClick.Invoke();
				// The server stamps the friend's last_collected_ts once the claim reaches it.
				Assert.True(game.RunUntil(() => (long)ServerFriend(1003)["last_collected_ts"] > 0));
				Assert.Equal(serverShards + 20, ServerShards());
				// The client's shards are waited for rather than checked at once, since they may
				// arrive after the server's update.
				Assert.True(game.RunUntil(() => game.Player.CurrencySet.Quantity(CurrencyType.Shards) == shards + 20));
				// A claimed friend's row moves under the claimed content, with its claim button
				// hidden.
				Assert.Equal(reactor.claimedPlayerContent.transform, nomad.transform.parent);
				Assert.True(nomad.claimButton.claimedContainer.activeSelf);
				Assert.False(nomad.claimButton.claimButton.gameObject.activeInHierarchy);
			}
			finally
			{
				System.Environment.SetEnvironmentVariable(LocalUserSetting, previousUser);
			}
		}
	}
}
