using System.Linq;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.World
{
	/// <summary>
	/// A region transfer, from the HUD's region map to a city in another realm (realm 2 of the server stand-in's
	/// realm.json); a start of its own, as the player leaves the home realm.
	/// </summary>
	public class RelocationTests : IClassFixture<WorldGameFixture>
	{
		private readonly WorldGameFixture game;

		public RelocationTests(WorldGameFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void CityIsRelocatedToAnotherRealmChosenOnTheRegionMap()
		{
			UIController ui = UIController.GetUIController();
			HudStateManager hud = ui.mainHudPanel.hudStateManager;
			game.Tap(game.Hud.worldHUDPanel.GetComponent<Button>());
			Assert.True(game.RunUntil(() => hud.State == HudState.World));

			// the region map lists the realms; a tap on realm 2 opens its report, whose visit button shows it
			game.Tap(game.Hud.regionHUDPanel.regionPanelButton);
			Region region = null;
			Assert.True(game.RunUntil(() => (region = UnityEngine.Object.FindObjectsOfType<Region>().FirstOrDefault(r => r.GetRegion() != null && r.GetRegion().UniqueId == 2)) != null));
			RegionReportPanel report = game.Scene.regionController.regionReportPanel;
			// the tap on the region (the region selection's own opening of its report)
			report.Init(region.GetRegion());
			ActivityManager.Show(report, true);
			// the visit keeps the world camera where it was, over the home's coordinates (50, 50)
			game.Tap(report.visitRegionButton);
			Assert.True(game.RunUntil(() => hud.State == HudState.RegionView && RealmController.Get().GetRealmCache(2).GetGridDataFromTile(55, 55) != null));

			WorldActionButton relocate = game.SelectTile(55, 55, WorldActionType.Relocate);
			Assert.True(relocate.gameObject.activeSelf);
			game.Tap(relocate.GetComponent<Button>());
			RelocatePanel panel = ui.mainHudPanel.relocatePanel;
			Assert.Same(panel, GameStart.ShownPanel());
			game.Frame();

			// the player's outpost brings the second warning; the relocate button waits for the player's tick of the
			// confirmation box
			game.Tap(panel.firstAgreeButton);
			Assert.Contains("<b>1</b></color> Outposts", panel.outpostWarning.text);
			game.Tap(panel.secondAgreeButton);
			Assert.False(panel.relocationButton.interactable);
			game.Tap(panel.checkboxButton);
			Assert.True(panel.relocationButton.interactable);
			game.Tap(panel.relocationButton);
			Assert.True(game.RunUntil(() => game.Player.realmUID.GetUniqueId() == 2 && game.Player.GetHome().X == 55));
			Assert.False(game.Player.Inventory.HasItem("city_relocate"));
			Assert.Equal(1, game.Player.Inventory.Quantity(Item.MobileOutpostVehicleItem));
			lock (game.Server.State.Lock)
				Assert.Equal(1, game.Server.State.Player["cities"].Count);
		}
	}

	/// <summary>
	/// Realm 1's silo at (60, 60) seen from realm 3 (ClosingRealmFixture's player), its region visited from
	/// the region map: the tile shows the silo of the realm on screen, not of the player's own realm.
	/// </summary>
	public class OtherRealmSiloTests : IClassFixture<ClosingRealmFixture>
	{
		private readonly ClosingRealmFixture game;

		public OtherRealmSiloTests(ClosingRealmFixture game)
		{
			this.game = game;
		}

		private void VisitRealm1()
		{
			HudStateManager hud = UIController.GetUIController().mainHudPanel.hudStateManager;
			if (hud.State == HudState.RegionView)
				return;
			game.Tap(game.Hud.worldHUDPanel.GetComponent<Button>());
			Assert.True(game.RunUntil(() => hud.State == HudState.World));
			game.Tap(game.Hud.regionHUDPanel.regionPanelButton);
			Region region = null;
			Assert.True(game.RunUntil(() => (region = UnityEngine.Object.FindObjectsOfType<Region>().FirstOrDefault(r => r.GetRegion() != null && r.GetRegion().UniqueId == 1)) != null));
			RegionReportPanel report = game.Scene.regionController.regionReportPanel;
			report.Init(region.GetRegion());
			ActivityManager.Show(report, true);
			game.Tap(report.visitRegionButton);
			Assert.True(game.RunUntil(() => hud.State == HudState.RegionView && RealmController.Get().GetRealmCache(1).GetGridDataFromTile(60, 60) != null
				&& RealmController.Get().GetRealmCache(1).GetSecurableController().IsLoaded()));
		}

		[Fact]
		public void TheTileInfoOfAnotherRealmsSiloShowsTheSilo()
		{
			VisitRealm1();
			WorldSelectionController.GetSelectionController().selection.SelectTile(new RealmVector(60, 60));
			TileInfoPanelSilo silo = null;
			Assert.True(game.RunUntil(() => (silo = UnityEngine.Object.FindObjectsOfType<TileInfoPanelSilo>().FirstOrDefault(p => p.location.text == "[60, 60]")) != null));
			// realm 1's silo, secured until its expiry
			Assert.Equal(LanguageContext.GetScriptLanguageEntry("secured_text"), silo.status.text);
		}

		[Fact]
		public void TheSiloInfoOfAnotherRealmsSiloOpensItsLeaderboard()
		{
			VisitRealm1();
			game.Tap(game.SelectTile(60, 60, WorldActionType.SiloInfo).GetComponent<Button>());
			SiloLeaderboardPanel panel = UIController.GetUIController().mainHudPanel.siloLeaderboardPanel;
			Assert.Same(panel, GameStart.ShownPanel());
			Assert.Contains("IRW", panel.siloName.text);
		}
	}
}
