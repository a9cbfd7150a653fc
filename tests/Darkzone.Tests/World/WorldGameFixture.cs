using System.Linq;
using Darkzone.Tests.Start;
using GameServerStandIn;
using LitJson;
using MeltaTro.Data;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.World
{
	/// <summary>
	/// The game started for a player who has seen the world map's tutorial and has two dropships; the world's
	/// screens are the game scene's own (example/GameStart.World.cs).
	/// </summary>
	public class WorldGameFixture : GameStartFixture
	{
		public const long Realm = 1;

		public RealmCache Cache { get { return RealmController.Get().GetRealmCache(Realm); } }

		public void Frame()
		{
			RunUntil(() => false, 0.05);
		}

		/// <summary>
		/// The HUD layout that the game shows.
		/// </summary>
		public PlatformSpecificHUD Hud { get { return Scene.uiController.mainHudPanel.GetCurrentHUD(); } }

		/// <summary>
		/// The player's tap on a button: it must be shown and enabled.
		/// </summary>
		public void Tap(Button button)
		{
			Assert.True(button.gameObject.activeInHierarchy, button.name + " is not shown");
			Assert.True(button.interactable, button.name + " is disabled");
			button.onClick.Invoke();
		}

		/// <summary>
		/// The HUD's world button (the city's HUD) and city button (the world's) until the world map is shown at
		/// home: back to the city if the world is shown; the first press builds the world map, which then shows
		/// (or a second press shows it).
		/// </summary>
		public void ShowWorldAtHome()
		{
			HudStateManager hud = Scene.uiController.mainHudPanel.hudStateManager;
			if (hud.State == HudState.World)
			{
				Tap(Hud.cityHUDPanel.GetComponent<Button>());
				Assert.True(RunUntil(() => hud.State == HudState.City));
			}
			Tap(Hud.worldHUDPanel.GetComponent<Button>());
			Assert.True(RunUntil(() => Scene.worldMapController.builder.IsWorldMapLoaded()));
			if (hud.State != HudState.World)
				Tap(Hud.worldHUDPanel.GetComponent<Button>());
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
		/// The player's tap on a tile of the world map (the map's own selection, as a tap makes it); answers the
		/// tile panel's button for the action.
		/// </summary>
		public WorldActionButton SelectTile(int x, int y, WorldActionType action)
		{
			WorldSelectionController.GetSelectionController().selection.SelectTile(new RealmVector(x, y));
			Frame();
			return ActionButton(action);
		}

		/// <summary>
		/// The player's tap on a march's dropship on the world map; answers the tile panel's button for the action.
		/// </summary>
		public WorldActionButton SelectMarch(March march, WorldActionType action)
		{
			WorldSelectionController.GetSelectionController().selection.SelectMarch(march, new RealmVector(march.DestinationX, march.DestinationY));
			Frame();
			return ActionButton(action);
		}

		private WorldActionButton ActionButton(WorldActionType action)
		{
			return Hud.worldTilePanel.GetComponentsInChildren<WorldActionButton>(true).Single(b => b.actionType == action);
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
	}
}
