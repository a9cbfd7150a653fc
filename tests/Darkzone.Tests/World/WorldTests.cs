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
		public void TileInfoPanelShowsTheSelectedTileAndBookmarksIt()
		{
			game.ShowWorldAtHome();
			BookmarkManager bookmarks = GameManager.Instance.BookmarkManager;
			Assert.True(game.RunUntil(() => bookmarks.IsLoaded(game.Player)));

			WorldSelectionController.GetSelectionController().selection.SelectTile(new RealmVector(49, 44));
			TileInfoPanel panel = Find<TileInfoPanel>(p => p.location.text == "[49, 44]");
			game.Frame();
			panel.bookmarkButton.onClick.Invoke();
			Assert.True(bookmarks.ContainsBookmark(game.Player, 49, 44));

			// the same tile again: the panel says it is bookmarked already
			long count = bookmarks.GetNumBookmarks(game.Player);
			panel.bookmarkButton.onClick.Invoke();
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
			panel.OnBookmarkButtonClick();
			game.Frame();
			panel.bookmarksTab.GetButton().onClick.Invoke();
			ComponentPanelBookmarkEditable row = Find<ComponentPanelBookmarkEditable>(r => r.GetBookmark() != null && r.GetBookmark().x == 210);

			row.editButton.onClick.Invoke();
			row.inputBox.text = "Silo watch";
			row.inputBox.onEndEdit.Invoke(row.inputBox.text);
			row.okButton.onClick.Invoke();
			Assert.Equal("Silo watch", bookmarks.GetBookmarks(game.Player).Single(b => b.x == 210).name);

			row.travelButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => game.Cache.GetGridData(4, 4) != null));

			panel.OnBookmarkButtonClick();
			game.Frame();
			panel.bookmarksTab.GetButton().onClick.Invoke();
			row = Find<ComponentPanelBookmarkEditable>(r => r.GetBookmark() != null && r.GetBookmark().x == 210);
			row.deleteButton.onClick.Invoke();
			Assert.False(bookmarks.ContainsBookmark(game.Player, 210, 208));
		}

		[Fact]
		public void MarchIsSentToAttackAndRecalled()
		{
			game.ShowWorldAtHome();
			UIController ui = Ui;
			game.SelectTile(47, 53, WorldActionType.Attack).GetComponent<Button>().onClick.Invoke();
			Assert.Same(ui.marchUI.marchStartPanel, GameStart.ShownPanel());
			ui.marchUI.marchStartPanel.Select();
			ui.marchUI.marchDropshipPanel.Select();

			// deploying with no units selected is refused on the deploy screen
			ui.marchUI.marchDeployPanel.OnClearClick();
			ui.marchUI.marchDeployPanel.OnDeployClick();
			Assert.IsType<MarchDeployPanel>(GameStart.ShownPanel());

			ui.marchUI.marchDeployPanel.OnFillClick();
			ui.marchUI.marchDeployPanel.OnDeployClick();
			ui.marchUI.marchConfirmPanel.OnConfirmButton();
			Assert.True(game.RunUntil(() => game.Player.GetMarches().Any(m => m.Intent == MarchIntent.AttackNpc && game.ServerMarch(m.Id) != null)));
			March march = game.Player.GetMarches().Single(m => m.Intent == MarchIntent.AttackNpc);
			Assert.Equal(MarchStage.Marching, march.Stage);
			Assert.Equal(0, game.Player.GetHome().GetUnitCountByUnit("tier_1_light_infantry"));

			RecallConfirmPanel recall = ui.mainHudPanel.recallConfirmPanel;
			recall.Init(march);
			recall.OnRecallButtonPress();
			Assert.True(game.RunUntil(() => (int)game.ServerMarch(march.Id)["stage"] == (int)MarchStage.Returning
				&& game.Player.GetMarches().Single(m => m.Id == march.Id).Stage == MarchStage.Returning));
		}

		[Fact]
		public void ScoutIsSentFromTheTilePanelAndTheNextOneWaits()
		{
			game.ShowWorldAtHome();
			UIController ui = Ui;
			game.SelectTile(54, 47, WorldActionType.Scout).GetComponent<Button>().onClick.Invoke();
			Assert.Same(ui.marchUI.marchStartPanel, GameStart.ShownPanel());
			ui.marchUI.marchStartPanel.Select();
			ui.marchUI.marchDropshipPanel.Select();
			Assert.Same(ui.marchUI.marchConfirmPanel, GameStart.ShownPanel());
			ui.marchUI.marchConfirmPanel.OnConfirmButton();
			Assert.True(game.RunUntil(() => !(GameStart.ShownPanel() is MarchConfirmPanel)
				&& game.Player.GetMarches().Any(m => m.Intent == MarchIntent.AttackScout && game.ServerMarch(m.Id) != null)));

			// a second scout within the scouting delay is refused before the march screens open
			game.SelectTile(54, 47, WorldActionType.Scout).GetComponent<Button>().onClick.Invoke();
			Assert.IsNotType<MarchStartPanel>(GameStart.ShownPanel());
		}

		[Fact]
		public void RealmRankingsAreFetchedForTheChosenCategory()
		{
			RankingsCategoryPanel categories = Ui.mainHudPanel.rankingsCategoryPanel;
			categories.OnRankingsButtonClick();
			Assert.Same(categories, GameStart.ShownPanel());
			categories.GetComponentsInChildren<RankingsCategoryButton>().Single(b => b.toplistType == RealmTopListType.PlayerPower).GetComponent<Button>().onClick.Invoke();

			RankingsPanel rankings = Ui.mainHudPanel.rankingsPanel;
			Assert.Same(rankings, GameStart.ShownPanel());
			Assert.True(game.RunUntil(() => rankings.scrollingTransform.GetComponentsInChildren<LeaderboardRankPlayer>().Length > 0));
			string[] names = rankings.scrollingTransform.GetComponentsInChildren<LeaderboardRankPlayer>().Select(r => r.playerNameText.text).ToArray();
			Assert.Contains("Raider", names[0]);
			Assert.True(Array.FindIndex(names, n => n.Contains("Quill")) < Array.FindIndex(names, n => n.Contains("Vale")));
		}

		[Fact]
		public void MothershipPanelShowsItsLeaderAndTheRealmTitles()
		{
			game.ShowWorldAtHome();
			BookmarkPanel bookmarks = Ui.mainHudPanel.bookmarkPanel;
			bookmarks.OnBookmarkButtonClick();
			game.Frame();
			bookmarks.bookmarksTab.GetButton().onClick.Invoke();
			Find<ComponentPanelBookmark>(r => r.bookmarkCoordinates.text == "[275, 275]").travelButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => game.Cache.GetGridDataFromTile(275, 275) != null));

			// the tap on the mothership's tile
			WonderUtils.ShowMothershipPanel(Realm);
			WonderControlledPanel panel = Assert.IsType<WonderControlledPanel>(GameStart.ShownPanel());
			Assert.True(game.RunUntil(() => panel.playerName.gameObject.activeSelf));
			Assert.Contains("Raider", panel.playerName.text);

			panel.seeTitlesButton.onClick.Invoke();
			ScrollElementTitledWonderPlayer[] rows = panel.playerTitlesPanel.scrollView.GetComponentsInChildren<ScrollElementTitledWonderPlayer>();
			Assert.Contains(rows, r => r.playerName.text.Contains("Orion") && r.GetTitleSubtype() == "the_commando");
			Assert.DoesNotContain(rows, r => r.playerName.text.Contains("Raider"));
		}
	}
}
