using System;
using System.Linq;
using Darkzone.Tests.Start;
using GameServerStandIn;
using LitJson;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.World
{
	/// <summary>
	/// The game started for a player who has seen the world map's tutorial and has two dropships, with the parts of
	/// the game scene that the world's screens need and the stand-in doesn't make (each kept when the scene has it):
	/// the tile selection resources (a tile info panel of each tile type, the march path's sizes and four materials)
	/// and the march resources under the scene's resource manager, the tile panel's action buttons, the rankings'
	/// category buttons. The world map controller, which takes its pools from the tile selection resources when it
	/// wakes, wakes again if they weren't there.
	/// </summary>
	public class WorldGameFixture : GameStartFixture
	{
		public const long Realm = 1;

		public WorldGameFixture()
		{
			bool tilesInScene = Scene.GetResourceManager().Get<TileSelectionResources>("tile_info_panel_resources") != null;
			TileSelectionResources tiles = Add<TileSelectionResources>("tile_info_panel_resources");
			tiles.cityTilePanel = Panel<TileInfoPanelCity>(tiles.cityTilePanel, tiles);
			tiles.cityTitleTilePanel = Panel<TileInfoPanelCityTitle>(tiles.cityTitleTilePanel, tiles);
			tiles.outpostTilePanel = Panel<TileInfoPanelOutpost>(tiles.outpostTilePanel, tiles);
			tiles.resourceTilePanel = Panel<TileInfoPanelResource>(tiles.resourceTilePanel, tiles);
			tiles.alienTilePanel = Panel<TileInfoPanelAlien>(tiles.alienTilePanel, tiles);
			tiles.wonderTilePanel = Panel<TileInfoPanelWonder>(tiles.wonderTilePanel, tiles);
			tiles.siloTilePanel = Panel<TileInfoPanelSilo>(tiles.siloTilePanel, tiles);
			tiles.otherRegionTilePanel = Panel<TileInfoOtherRegion>(tiles.otherRegionTilePanel, tiles);
			tiles.blackOpsTilePanel = Panel<TileInfoBlackOps>(tiles.blackOpsTilePanel, tiles);
			tiles.crashedDropshipTilePanel = Panel<TileInfoCrashedDropship>(tiles.crashedDropshipTilePanel, tiles);
			tiles.researchStationTilePanel = Panel<TileInfoResearchStation>(tiles.researchStationTilePanel, tiles);
			tiles.invaderTilePanel = Panel<TileInfoPanelInvader>(tiles.invaderTilePanel, tiles);
			if (tiles.marchPrefab.arrowDistance <= 0)
			{
				tiles.marchPrefab.elementSize = 10f;
				tiles.marchPrefab.arrowDistance = 25f;
				tiles.marchPrefab.arrowWidth = 5f;
			}
			if (tiles.marchPrefab.meshRenderer.materials.Length < 4)
				tiles.marchPrefab.meshRenderer.materials = new[] { Blank(), Blank(), Blank(), Blank() };
			Add<MarchResources>("march_resources");
			if (!tilesInScene)
			{
				Scene.worldMapController.Awake();
				Scene.worldMapController.Start();
			}
			AddActionButtons(Scene.uiController.mainHudPanel.GetCurrentHUD().worldTilePanel);
			AddCategoryButtons(Scene.uiController.mainHudPanel.rankingsCategoryPanel);
			RunUntil(() => false, 0.5);
		}

		public RealmCache Cache { get { return RealmController.Get().GetRealmCache(Realm); } }

		public void Frame()
		{
			RunUntil(() => false, 0.05);
		}

		/// <summary>
		/// The HUD's world/city button (HudStateManager.Toggle): back to the city if the world is shown; then
		/// the first press builds the world map, which then shows at home (or a second press shows it).
		/// </summary>
		public void ShowWorldAtHome()
		{
			HudStateManager hud = Scene.uiController.mainHudPanel.hudStateManager;
			if (hud.State == HudState.World)
			{
				hud.Toggle();
				Assert.True(RunUntil(() => hud.State == HudState.City));
			}
			hud.Toggle();
			Assert.True(RunUntil(() => Scene.worldMapController.builder.IsWorldMapLoaded()));
			if (hud.State != HudState.World)
				hud.Toggle();
			Assert.True(RunUntil(() => hud.State == HudState.World));
			Assert.True(RunUntil(() => Cache.GetGridData(1, 1) != null && Cache.GetGridData(1, 0) != null && Cache.GetGridData(0, 1) != null));
		}

		/// <summary>
		/// The march as the server stand-in keeps it, or null.
		/// </summary>
		public JsonData ServerMarch(long id)
		{
			lock (Server.State.Lock)
			{
				JsonData marches = Server.State.Player["marches"];
				for (int i = 0; i < marches.Count; i++)
					if ((int)marches[i]["id"] == id)
						return marches[i];
			}
			return null;
		}

		/// <summary>
		/// Selects the tile on the world map and answers the tile panel's button for the action.
		/// </summary>
		public WorldActionButton SelectTile(int x, int y, WorldActionType action)
		{
			WorldSelectionController.GetSelectionController().selection.SelectTile(new RealmVector(x, y));
			Frame();
			return Scene.uiController.mainHudPanel.GetCurrentHUD().worldTilePanel.GetComponentsInChildren<WorldActionButton>(true).Single(b => b.actionType == action);
		}

		protected override void Arrange(GameServer server)
		{
			lock (server.State.Lock)
			{
				JsonData tutorial = new JsonData();
				tutorial["type"] = "tutorial";
				tutorial["subtype"] = "13_world_map";
				tutorial["step"] = 1;
				server.State.Player["tutorials"].Add(tutorial);
				JsonData carrier = new JsonData();
				carrier["subtype"] = "carrier_basic";
				carrier["id"] = 2;
				carrier["level"] = 1;
				server.State.Player["march_carriers"].Add(carrier);
			}
		}

		/// <summary>
		/// The tile panel's action buttons, one for each WorldActionType, as the HUD prefab holds them; the panel,
		/// awake before they were there, gathers them again.
		/// </summary>
		private static void AddActionButtons(WorldSelectionPanel panel)
		{
			if (panel.GetComponentsInChildren<WorldActionButton>(true).Length > 0)
				return;
			foreach (WorldActionType type in Enum.GetValues(typeof(WorldActionType)))
			{
				GameObject button = new GameObject(type.ToString());
				button.SetActive(false);
				button.transform.SetParent(panel.transform);
				button.AddComponent<Button>();
				WorldActionButton action = button.AddComponent<WorldActionButton>();
				action.actionType = type;
				action.buttonIcon = button.AddComponent<Image>();
				button.SetActive(true);
			}
			panel.Awake();
		}

		/// <summary>
		/// The rankings category panel's buttons, one for each RealmTopListType, each button's click calling its
		/// category's handler as the prefab wires it.
		/// </summary>
		private static void AddCategoryButtons(RankingsCategoryPanel panel)
		{
			if (panel.GetComponentsInChildren<RankingsCategoryButton>(true).Length > 0)
				return;
			foreach (RealmTopListType type in Enum.GetValues(typeof(RealmTopListType)))
			{
				GameObject button = new GameObject(type.ToString());
				button.transform.SetParent(panel.transform);
				RankingsCategoryButton category = button.AddComponent<RankingsCategoryButton>();
				category.toplistType = type;
				button.AddComponent<Button>().onClick.AddListener(category.OnCategoryButtonClick);
			}
		}

		private static Material Blank()
		{
			return new Material((Shader)null);
		}

		private T Add<T>(string key) where T : AbstractResourceMap
		{
			T map = Scene.GetResourceManager().Get<T>(key);
			if (map != null)
				return map;
			map = Host.CreateSceneObject(typeof(T).Name, typeof(T)).GetComponent<T>();
			map.resourceName = key;
			map.transform.SetParent(Scene.GetResourceManager().transform);
			Scene.GetResourceManager().Add(map);
			return map;
		}

		/// <summary>
		/// A tile info panel prefab of the kind the field's tile type shows (the wiring makes a plain TileInfoPanel).
		/// </summary>
		private static TileInfoPanel Panel<T>(TileInfoPanel wired, Component map) where T : TileInfoPanel
		{
			if (wired is T)
				return wired;
			T panel = Host.CreateSceneObject(typeof(T).Name, typeof(T)).GetComponent<T>();
			panel.transform.SetParent(map.transform);
			return panel;
		}
	}
}
