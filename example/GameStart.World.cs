// The game scene's data for the world map, the marches and the realm (GameStart.AddWorldScreens): what the
// scene file holds for their screens beyond what the engine stand-in wires by itself.
using System;
using System.Collections.Generic;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.Events;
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
	/// wires: the march screens' (start, dropship, fill, clear, deploy, confirm), recall, teleport, the
	/// invader's hero deploy, the region report's visit, and the mobile HUD's (the layout the game uses)
	/// world, city, bookmarks, rankings and region buttons.
	/// </summary>
	static partial void AddWorldScreens(GameScene scene)
	{
		AddWorldTilePanels(scene.GetResourceManager().GetComponentInChildren<TileSelectionResources>(true));
		MainHUDPanel hud = scene.uiController.mainHudPanel;
		PlatformSpecificHUD layout = hud.mobileHUD;
		layout.worldTilePanel.gameObject.SetActive(false);
		foreach (WorldActionType type in Enum.GetValues(typeof(WorldActionType)))
		{
			WorldActionButton action = AddWorldButton(layout.worldTilePanel.gameObject, type.ToString(), null).gameObject.AddComponent<WorldActionButton>();
			action.actionType = type;
			action.buttonIcon = action.gameObject.AddComponent<Image>();
		}
		foreach (RealmTopListType type in Enum.GetValues(typeof(RealmTopListType)))
		{
			Button button = AddWorldButton(hud.rankingsCategoryPanel.gameObject, type.ToString(), null);
			RankingsCategoryButton category = button.gameObject.AddComponent<RankingsCategoryButton>();
			category.toplistType = type;
			button.onClick.AddListener(category.OnCategoryButtonClick);
		}
		SectorScanningPanel scan = hud.bookmarkPanel.sectorScript;
		scan.locationDropdown.AddOptions(new List<string>(WorldScanLocations).ConvertAll(text => new Dropdown.OptionData(text)));
		scan.levelDropdown.AddOptions(new List<string>(WorldScanLevels).ConvertAll(text => new Dropdown.OptionData(text)));

		MarchUI march = scene.uiController.marchUI;
		march.marchStartPanel.selectAndContinueButton.onClick.AddListener(march.marchStartPanel.Select);
		march.marchDropshipPanel.assignButton.onClick.AddListener(march.marchDropshipPanel.Select);
		march.marchDeployPanel.fillMarchButton.onClick.AddListener(march.marchDeployPanel.OnFillClick);
		march.marchDeployPanel.clearButton.onClick.AddListener(march.marchDeployPanel.OnClearClick);
		march.marchDeployPanel.deployButton.onClick.AddListener(march.marchDeployPanel.OnDeployClick);
		march.marchConfirmPanel.deployButton.onClick.AddListener(march.marchConfirmPanel.OnConfirmButton);
		hud.recallConfirmPanel.recallButton.onClick.AddListener(hud.recallConfirmPanel.OnRecallButtonPress);
		AddWorldButton(hud.teleportPanel.UseAndContinuePanel, "Teleport Button", hud.teleportPanel.OnTeleportButtonClick);
		hud.invaderAttackPanel.attackContainer.deployHeroButton.onClick.AddListener(hud.invaderAttackPanel.OnDeployHeroClick);
		RegionReportPanel report = scene.regionController.regionReportPanel;
		report.visitRegionButton.onClick.AddListener(report.OnVisitClick);

		layout.worldHUDPanel.AddComponent<Button>().onClick.AddListener(hud.hudStateManager.Toggle);
		layout.cityHUDPanel.AddComponent<Button>().onClick.AddListener(hud.hudStateManager.Toggle);
		layout.bookmarksPanel.AddComponent<Button>().onClick.AddListener(hud.bookmarkPanel.OnBookmarkButtonClick);
		layout.powerHUDPanel.gameObject.AddComponent<Button>().onClick.AddListener(hud.rankingsCategoryPanel.OnRankingsButtonClick);
		layout.regionHUDPanel.regionPanelButton.onClick.AddListener(layout.regionHUDPanel.OnClick);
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

	/// <summary>
	/// A button child of the holder, calling onClick if given.
	/// </summary>
	private static Button AddWorldButton(GameObject holder, string name, UnityAction onClick)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(holder.transform);
		Button button = go.AddComponent<Button>();
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}
		return button;
	}
}
