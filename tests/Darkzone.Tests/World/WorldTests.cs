using System;
using System.Linq;
using BelsaNex.ClientUnity.Bookmark;
using BelsaNex.ClientUnity.Core;
using MeltaTro.Data;
using Scripts.UI.Wonder;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.World
{
	/// <summary>
	/// The world map, marches and the realm, played through their screens against the server stand-in's realm
	/// (stubs/GameServer/Data/realm.json: the player's home at (50, 50) in realm 1; Raider's city at (54, 47) in
	/// the territory of alliance 501; farm_1 at (52, 52), an alien site at (47, 53), a silo at (60, 60)).
	/// </summary>
	public class WorldTests : IClassFixture<WorldGameFixture>
	{
		private const long Realm = WorldGameFixture.Realm;
		private readonly WorldGameFixture game;

		public WorldTests(WorldGameFixture game)
		{
			this.game = game;
		}

		private UIController Ui { get { return UIController.GetUIController(); } }

		/// <summary>
		/// The one object of the kind on screen that matches, once the frames have made it (and removed the ones
		/// it replaces).
		/// </summary>
		private T Find<T>(Func<T, bool> which) where T : UnityEngine.Component
		{
			T[] found = null;
			Assert.True(game.RunUntil(() => (found = UnityEngine.Object.FindObjectsOfType<T>().Where(which).ToArray()).Length == 1));
			return found[0];
		}

		[Fact]
		public void WorldMapLoadsTheGridsAroundTheHomeCityWithTheirTerritory()
		{
			game.ShowWorldAtHome();

			Assert.NotNull(game.Cache.GetPlayerById(1002));
			Assert.Equal("farm_1", game.Cache.GetGridDataFromTile(52, 52).GetLocationAt(52, 52).Subtype);
			Assert.Equal(501, game.Cache.GetTerritoryFromTile(54, 47).GetAllianceUid());
			Assert.True(game.Cache.GetTerritoryFromTile(50, 50).IsNeutral());
			// the city of an alliance locks the tiles around it
			Assert.True(game.Cache.IsLocked(53, 47));

			// a zoom past the map's edge loads from the edge
			game.Scene.worldMapController.ZoomToLocation(-40, -40);
			Assert.Equal(0, game.Scene.worldMapController.GetCameraTileBoundsA().x);
			Assert.Equal(0, game.Scene.worldMapController.GetCameraTileBoundsA().y);
		}

		[Fact]
		public void TileInfoShowsTheTappedCityResourceAndInvader()
		{
			game.ShowWorldAtHome();

			// the taps on the tiles (the map's own selection, as a tap makes it)
			WorldSelectionController.GetSelectionController().selection.SelectTile(new RealmVector(54, 47));
			TileInfoPanelCity city = Find<TileInfoPanelCity>(p => p.location.text == "[54, 47]");
			Assert.Contains("Raider", city.title.text);
			Assert.Contains("IRW", city.allianceTag.text);

			WorldSelectionController.GetSelectionController().selection.SelectTile(new RealmVector(52, 52));
			TileInfoPanelResource farm = Find<TileInfoPanelResource>(p => true);
			Assert.Equal("5k", farm.resourceType.text);

			WorldSelectionController.GetSelectionController().selection.SelectTile(new RealmVector(45, 51));
			Find<TileInfoPanelInvader>(p => p.location.text == "[45, 51]");
		}

		[Fact]
		public void TileInfoPanelShowsTheSelectedTileAndBookmarksIt()
		{
			game.ShowWorldAtHome();
			BookmarkManager bookmarks = GameManager.Instance.BookmarkManager;
			Assert.True(game.RunUntil(() => bookmarks.IsLoaded(game.Player)));

			WorldSelectionController.GetSelectionController().selection.SelectTile(new RealmVector(49, 44));
			TileInfoPanel panel = Find<TileInfoPanel>(p => p.location.text == "[49, 44]");
			game.Frame();
			game.Tap(panel.bookmarkButton);
			Assert.True(bookmarks.ContainsBookmark(game.Player, 49, 44));

			// the same tile again: the panel says it is bookmarked already
			long count = bookmarks.GetNumBookmarks(game.Player);
			game.Tap(panel.bookmarkButton);
			Assert.True(panel.alreadyBookmarkedLitePanel.gameObject.activeSelf);
			Assert.Equal(count, bookmarks.GetNumBookmarks(game.Player));
		}

		[Fact]
		public void BookmarksAreEditedRemovedAndGoneTo()
		{
			game.ShowWorldAtHome();
			BookmarkManager bookmarks = GameManager.Instance.BookmarkManager;
			Assert.True(game.RunUntil(() => bookmarks.IsLoaded(game.Player)));
			bookmarks.AddBookmark(game.Player, new Bookmark(210, 208, null));

			BookmarkPanel panel = Ui.mainHudPanel.bookmarkPanel;
			game.Tap(game.Hud.bookmarksPanel.GetComponent<Button>());
			game.Frame();
			game.Tap(panel.bookmarksTab.GetButton());
			ComponentPanelBookmarkEditable row = Find<ComponentPanelBookmarkEditable>(r => r.GetBookmark() != null && r.GetBookmark().x == 210);

			game.Tap(row.editButton);
			row.inputBox.text = "Silo watch";
			row.inputBox.onEndEdit.Invoke(row.inputBox.text);
			game.Tap(row.okButton);
			Assert.Equal("Silo watch", bookmarks.GetBookmarks(game.Player).Single(b => b.x == 210).name);

			game.Tap(row.travelButton);
			Assert.True(game.RunUntil(() => game.Cache.GetGridData(4, 4) != null));

			game.Tap(game.Hud.bookmarksPanel.GetComponent<Button>());
			game.Frame();
			game.Tap(panel.bookmarksTab.GetButton());
			row = Find<ComponentPanelBookmarkEditable>(r => r.GetBookmark() != null && r.GetBookmark().x == 210);
			game.Tap(row.deleteButton);
			Assert.False(bookmarks.ContainsBookmark(game.Player, 210, 208));
		}

		[Fact]
		public void SectorScanListsTheChosenLocationsThatTheServerFinds()
		{
			game.ShowWorldAtHome();
			game.Tap(game.Hud.bookmarksPanel.GetComponent<Button>());
			SectorScanningPanel scan = Ui.mainHudPanel.bookmarkPanel.sectorScript;
			game.Frame();
			// the satellite uplink's level 1 scans 5 sectors
			Assert.Contains("5 Sectors", scan.infoText.text);

			scan.locationDropdown.value = 3;
			Assert.Equal("Farm", scan.locationDropdown.captionText.text);
			scan.levelDropdown.value = 2;
			Assert.Equal("Level 1", scan.levelDropdown.captionText.text);
			game.Tap(scan.updateListButton);
			SectorScanningComponent row = Find<SectorScanningComponent>(r => r.locationCoords.text != "");
			Assert.Equal("[52, 52]", row.locationCoords.text);

			// no invader of level 2 in the realm
			scan.locationDropdown.value = 11;
			scan.levelDropdown.value = 3;
			game.Tap(scan.updateListButton);
			Assert.True(game.RunUntil(() => scan.nothingFoundText.gameObject.activeSelf));
			Assert.Empty(scan.scrollview.GetComponentsInChildren<SectorScanningComponent>());
		}

		[Fact]
		public void MarchIsSentToAttackAndRecalled()
		{
			game.ShowWorldAtHome();
			UIController ui = Ui;
			// the alien site's report lists the loot of its destruction; its attack opens the march screens
			game.Tap(game.SelectTile(47, 53, WorldActionType.ViewAlien).GetComponent<Button>());
			AlienReportPanel report = ui.mainHudPanel.alienReportPanel;
			Assert.Same(report, GameStart.ShownPanel());
			Assert.Equal(2, report.destroyLocationLootScrollview.GetComponentsInChildren<LocationRewardPanel>().Length);
			// the site is of level 1, below the top level: its report shows the alien background, not the top level's
			Assert.Same(ResourceManager.GetMarchResources().iconAlienBackground, report.backgroundImage.sprite);
			game.Tap(report.attackButton);
			Assert.Same(ui.marchUI.marchStartPanel, GameStart.ShownPanel());
			game.Tap(ui.marchUI.marchStartPanel.selectAndContinueButton);
			game.Tap(ui.marchUI.marchDropshipPanel.assignButton);

			// deploying with no units selected is refused on the deploy screen
			MarchDeployPanel deploy = ui.marchUI.marchDeployPanel;
			game.Tap(deploy.fillMarchButton);
			game.Tap(deploy.clearButton);
			game.Tap(deploy.deployButton);
			Assert.Same(deploy, GameStart.ShownPanel());
			Assert.True(deploy.noLoadLitePanel.gameObject.activeSelf);

			game.Tap(deploy.fillMarchButton);
			game.Tap(deploy.deployButton);
			game.Tap(ui.marchUI.marchConfirmPanel.deployButton);
			Assert.True(game.RunUntil(() => game.Player.GetMarches().Any(m => m.Intent == MarchIntent.AttackNpc && game.ServerMarch(m.Id) != null)));
			March march = game.Player.GetMarches().Single(m => m.Intent == MarchIntent.AttackNpc);
			Assert.Equal(MarchStage.Marching, march.Stage);
			// the march crosses the grids of both its ends: the home's (1, 1) and the alien site's (0, 1)
			Assert.Equal(new[] { "0,1", "1,1" }, march.intersects.Select(g => g.X + "," + g.Y).OrderBy(g => g));
			Assert.Equal(0, game.Player.GetHome().GetUnitCountByUnit("tier_1_light_infantry"));
			// the world camera follows the new march's dropship
			Assert.NotNull(game.Scene.worldMapController.cameraController.GetFollowSelectionObject());

			game.Tap(game.SelectMarch(march, WorldActionType.Recall).GetComponent<Button>());
			RecallConfirmPanel recall = ui.mainHudPanel.recallConfirmPanel;
			Assert.Same(recall, GameStart.ShownPanel());
			game.Tap(recall.recallButton);
			Assert.True(game.RunUntil(() => (int)game.ServerMarch(march.Id)["stage"] == (int)MarchStage.Returning
				&& game.Player.GetMarches().Single(m => m.Id == march.Id).Stage == MarchStage.Returning));
		}

		[Fact]
		public void ScoutIsSentFromTheTilePanelAndTheNextOneWaits()
		{
			game.ShowWorldAtHome();
			UIController ui = Ui;
			game.Tap(game.SelectTile(54, 47, WorldActionType.Scout).GetComponent<Button>());
			Assert.Same(ui.marchUI.marchStartPanel, GameStart.ShownPanel());
			game.Tap(ui.marchUI.marchStartPanel.selectAndContinueButton);
			game.Tap(ui.marchUI.marchDropshipPanel.assignButton);
			Assert.Same(ui.marchUI.marchConfirmPanel, GameStart.ShownPanel());
			game.Tap(ui.marchUI.marchConfirmPanel.deployButton);
			Assert.True(game.RunUntil(() => !(GameStart.ShownPanel() is MarchConfirmPanel)
				&& game.Player.GetMarches().Any(m => m.Intent == MarchIntent.AttackScout && game.ServerMarch(m.Id) != null)));

			// a second scout within the scouting delay is refused before the march screens open
			game.Tap(game.SelectTile(54, 47, WorldActionType.Scout).GetComponent<Button>());
			Assert.IsNotType<MarchStartPanel>(GameStart.ShownPanel());
		}

		[Fact]
		public void RealmRankingsAreFetchedForTheChosenCategory()
		{
			RankingsCategoryPanel categories = Ui.mainHudPanel.rankingsCategoryPanel;
			game.Tap(game.Hud.powerHUDPanel.GetComponent<Button>());
			Assert.Same(categories, GameStart.ShownPanel());
			game.Tap(categories.GetComponentsInChildren<RankingsCategoryButton>().Single(b => b.toplistType == RealmTopListType.PlayerPower).GetComponent<Button>());

			RankingsPanel rankings = Ui.mainHudPanel.rankingsPanel;
			Assert.Same(rankings, GameStart.ShownPanel());
			Assert.True(game.RunUntil(() => rankings.scrollingTransform.GetComponentsInChildren<LeaderboardRankPlayer>().Length > 0));
			string[] names = rankings.scrollingTransform.GetComponentsInChildren<LeaderboardRankPlayer>().Select(r => r.playerNameText.text).ToArray();
			Assert.Contains("Raider", names[0]);
			Assert.True(Array.FindIndex(names, n => n.Contains("Quill")) < Array.FindIndex(names, n => n.Contains("Vale")));
		}

		[Fact]
		public void TheRankingsHeaderShowsTheWinLossRatioOfAPlayerWithoutLossesAfterTheAllianceRankings()
		{
			RankingsCategoryPanel categories = Ui.mainHudPanel.rankingsCategoryPanel;
			RankingHeaderComponent header = Ui.mainHudPanel.rankingsPanel.rankingHeader;
			// the alliance rankings of a player without an alliance hide the header's value
			game.Tap(game.Hud.powerHUDPanel.GetComponent<Button>());
			game.Tap(categories.GetComponentsInChildren<RankingsCategoryButton>().Single(b => b.toplistType == RealmTopListType.AlliancePower).GetComponent<Button>());
			Assert.True(game.RunUntil(() => header.positionContainer.activeSelf));
			Assert.False(header.powerValue.gameObject.activeSelf);
			BelsaNex.ClientUnity.Activity.ActivityManager.Close(false);

			// the player's win/loss ratio, with no battle fought, shows again and as a number
			game.Tap(game.Hud.powerHUDPanel.GetComponent<Button>());
			game.Tap(categories.GetComponentsInChildren<RankingsCategoryButton>().Single(b => b.toplistType == RealmTopListType.PlayerCombatWinLossRatio).GetComponent<Button>());
			Assert.True(game.RunUntil(() => header.positionContainer.activeSelf));
			Assert.True(header.powerValue.gameObject.activeSelf);
			Assert.Equal("0.00", header.powerValue.text);
		}

		[Fact]
		public void MothershipPanelShowsItsLeaderAndTheRealmTitles()
		{
			game.ShowWorldAtHome();
			BookmarkPanel bookmarks = Ui.mainHudPanel.bookmarkPanel;
			game.Tap(game.Hud.bookmarksPanel.GetComponent<Button>());
			game.Frame();
			game.Tap(bookmarks.bookmarksTab.GetButton());
			game.Tap(Find<ComponentPanelBookmark>(r => r.bookmarkCoordinates.text == "[275, 275]").travelButton);
			Assert.True(game.RunUntil(() => game.Cache.GetGridDataFromTile(275, 275) != null));

			// the mothership's tiles are blocked: its tile panel offers the mothership screen, and no march or teleport
			Assert.False(game.SelectTile(277, 275, WorldActionType.Teleport).gameObject.activeSelf);
			game.Tap(game.SelectTile(275, 275, WorldActionType.Mothership).GetComponent<Button>());
			WonderControlledPanel panel = Assert.IsType<WonderControlledPanel>(GameStart.ShownPanel());
			Assert.True(game.RunUntil(() => panel.playerName.gameObject.activeSelf));
			Assert.Contains("Raider", panel.playerName.text);

			game.Tap(panel.seeTitlesButton);
			ScrollElementTitledWonderPlayer[] rows = panel.playerTitlesPanel.scrollView.GetComponentsInChildren<ScrollElementTitledWonderPlayer>();
			Assert.Contains(rows, r => r.playerName.text.Contains("Orion") && r.GetTitleSubtype() == "the_commando");
			Assert.DoesNotContain(rows, r => r.playerName.text.Contains("Raider"));
		}
	}
}
