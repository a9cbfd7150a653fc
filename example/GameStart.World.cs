// The game scene's data for the world map, the marches and the realm (GameStart.AddWorldScreens): what the
// scene file holds for their screens beyond what the engine stand-in wires by itself.
using System;
using System.Collections.Generic;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameStart
{
	private static readonly string[] WorldScanLocations = { "Abandoned Warehouse", "Alloy Mine", "Oil Field", "Farm", "Neutronium Meteor",
		"Shard Sector", "Neutronium Vein", "Aliens", "Black Ops Sector", "Crashed Dropship", "Covert Testing Station", "Invader" };
	private static readonly string[] WorldScanLevels = { "All", "High Level", "Level 1", "Level 2", "Level 3", "Level 4", "Level 5",
		"Level 6", "Level 7", "Level 8", "Level 9", "Level 10" };

	/// <summary>
	/// The world's screens: the tile info panel prefab of each tile type, the world tile panel (closed until a
	/// tile is selected) with its action buttons and the rankings' category buttons (children the panels
	/// collect), the sector scan's location and level options, and the listeners of the buttons that the scene
	/// wires: the march screens' (start, dropship, fill, clear, deploy, confirm, and the trade's continue, with its
	/// currency sliders), the outpost build screen's
	/// (use a mobile outpost vehicle, buy one with shards or alliance currency, cancel), recall, teleport, the
	/// invader's hero deploy and loot (and the loot's close), the alien report's attack, the rally's create, the
	/// combat's skip and its results' close and report, the region report's visit, and the mobile HUD's (the
	/// layout the game uses) world, city, bookmarks, rankings, region and region merge info buttons.
	/// </summary>
	static partial void AddWorldScreens(GameScene scene)
	{
		AddWorldTilePanels(scene.GetResourceManager().GetComponentInChildren<TileSelectionResources>(true));
		MainHUDPanel hud = scene.uiController.mainHudPanel;
		PlatformSpecificHUD layout = hud.mobileHUD;
		layout.worldTilePanel.gameObject.SetActive(false);
		foreach (WorldActionType type in Enum.GetValues(typeof(WorldActionType)))
		{
			WorldActionButton action = AddButton(layout.worldTilePanel.gameObject, type.ToString()).gameObject.AddComponent<WorldActionButton>();
			action.actionType = type;
			action.buttonIcon = action.gameObject.AddComponent<Image>();
		}
		foreach (RealmTopListType type in Enum.GetValues(typeof(RealmTopListType)))
		{
			Button button = AddButton(hud.rankingsCategoryPanel.gameObject, type.ToString());
			RankingsCategoryButton category = button.gameObject.AddComponent<RankingsCategoryButton>();
			category.toplistType = type;
			Wire(button, category.OnCategoryButtonClick);
		}
		SectorScanningPanel scan = hud.bookmarkPanel.sectorScript;
		scan.locationDropdown.AddOptions(new List<string>(WorldScanLocations).ConvertAll(text => new Dropdown.OptionData(text)));
		scan.levelDropdown.AddOptions(new List<string>(WorldScanLevels).ConvertAll(text => new Dropdown.OptionData(text)));

		MarchUI march = scene.uiController.marchUI;
		Wire(march.marchStartPanel.selectAndContinueButton, march.marchStartPanel.Select);
		Wire(march.marchDropshipPanel.assignButton, march.marchDropshipPanel.Select);
		Wire(march.marchDeployPanel.fillMarchButton, march.marchDeployPanel.OnFillClick);
		Wire(march.marchDeployPanel.clearButton, march.marchDeployPanel.OnClearClick);
		Wire(march.marchDeployPanel.deployButton, march.marchDeployPanel.OnDeployClick);
		Wire(march.marchConfirmPanel.deployButton, march.marchConfirmPanel.OnConfirmButton);
		AddTradeSliders(march.marchTradePanel.sliderController);
		Wire(march.marchTradePanel.continueButton, march.marchTradePanel.OnContinueClick);
		BuildOutpostPanel build = march.buildOutpostPanel;
		AddButton(build.availablePanel.gameObject, "Use Button", build.OnUseButton);
		AddButton(build.unavailablePanel.gameObject, "Shards Button", build.OnBuyShardsButton);
		AddButton(build.unavailablePanel.gameObject, "Alliance Button", build.OnBuyAllianceButton);
		Wire(build.cancelButton, build.OnCancelButton);
		Wire(hud.recallConfirmPanel.recallButton, hud.recallConfirmPanel.OnRecallButtonPress);
		AddButton(hud.teleportPanel.UseAndContinuePanel, "Teleport Button", hud.teleportPanel.OnTeleportButtonClick);
		Wire(hud.invaderAttackPanel.attackContainer.deployHeroButton, hud.invaderAttackPanel.OnDeployHeroClick);
		Wire(hud.invaderAttackPanel.infoContainer.seeAllButton, hud.invaderAttackPanel.OnSeeRewardsClick);
		AddButton(hud.invaderAttackPanel.invaderLootPanel.gameObject, "Close Button", hud.invaderAttackPanel.invaderLootPanel.OnCloseClick);
		Wire(hud.alienReportPanel.attackButton, hud.alienReportPanel.OnAttackButtonClick);
		Wire(hud.createRallyPanel.createButton, hud.createRallyPanel.CreateRallyOnClick);
		Wire(hud.combatPanel.skipButton, hud.combatPanel.OnSkipButtonPress);
		Wire(hud.combatResultsPanel.closeButton, hud.combatResultsPanel.OnCloseButtonPress);
		Wire(hud.combatResultsPanel.viewReportButton, hud.combatResultsPanel.OnViewReportButtonPress);
		RegionReportPanel report = scene.regionController.regionReportPanel;
		Wire(report.visitRegionButton, report.OnVisitClick);

		Wire(layout.worldHUDPanel.AddComponent<Button>(), hud.hudStateManager.Toggle);
		Wire(layout.cityHUDPanel.AddComponent<Button>(), hud.hudStateManager.Toggle);
		Wire(layout.bookmarksPanel.AddComponent<Button>(), hud.bookmarkPanel.OnBookmarkButtonClick);
		Wire(layout.powerHUDPanel.gameObject.AddComponent<Button>(), hud.rankingsCategoryPanel.OnRankingsButtonClick);
		Wire(layout.regionHUDPanel.regionPanelButton, layout.regionHUDPanel.OnClick);
		Wire(layout.regionHUDPanel.regionMergeInfoButton, layout.regionHUDPanel.OnRegionMergeInfoClick);
	}

	/// <summary>
	/// The tile info panel prefabs of the kinds that the tile types show (the wiring gives each field a plain
	/// TileInfoPanel; the empty tile's is one).
	/// </summary>
	private static void AddWorldTilePanels(TileSelectionResources tiles)
	{
		tiles.cityTilePanel = Resources.Load<TileInfoPanelCity>("City Tile Panel");
		tiles.cityTitleTilePanel = Resources.Load<TileInfoPanelCityTitle>("City Title Tile Panel");
		tiles.outpostTilePanel = Resources.Load<TileInfoPanelOutpost>("Outpost Tile Panel");
		tiles.resourceTilePanel = Resources.Load<TileInfoPanelResource>("Resource Tile Panel");
		tiles.alienTilePanel = Resources.Load<TileInfoPanelAlien>("Alien Tile Panel");
		tiles.wonderTilePanel = Resources.Load<TileInfoPanelWonder>("Wonder Tile Panel");
		tiles.siloTilePanel = Resources.Load<TileInfoPanelSilo>("Silo Tile Panel");
		tiles.otherRegionTilePanel = Resources.Load<TileInfoOtherRegion>("Other Region Tile Panel");
		tiles.blackOpsTilePanel = Resources.Load<TileInfoBlackOps>("Black Ops Tile Panel");
		tiles.crashedDropshipTilePanel = Resources.Load<TileInfoCrashedDropship>("Crashed Dropship Tile Panel");
		tiles.researchStationTilePanel = Resources.Load<TileInfoResearchStation>("Research Station Tile Panel");
		tiles.invaderTilePanel = Resources.Load<TileInfoPanelInvader>("Invader Tile Panel");
	}
}
