using System;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using Darkzone.Tests.Alliance;
using Darkzone.Tests.Start;
using GameServerStandIn;
using LitJson;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.CityArea
{
	/// <summary>
	/// The game started for a player past the tutorials (the city's screens act differently while one runs).
	/// </summary>
	public class CityGameFixture : GameStartFixture
	{
		/// <summary>
		/// Food enough for the tests' builds, training and healing, short of the barracks' level 2 (300).
		/// </summary>
		private const long Food = 250;
		private const string Farm = "{\"subtype\":\"hydroponicfarm\",\"uid\":3030,\"position\":2,\"level\":1}";
		private const string Airstrip = "{\"subtype\":\"airstrip\",\"uid\":3031,\"position\":0,\"level\":1}";
		private const string AirstripSlot = "{\"subtype\":\"slot9\",\"quantity\":1}";

		private static readonly string[] Tutorials =
		{
			"1_build_hq", "2_main_objective", "3_daily_mission", "4_level_headquarters", "5_resource_collection",
			"6_barracks_and_troop_production", "7_command_post_and_hero_skills", "8_research_lab_and_scouting_skill",
			"9_join_an_alliance", "10_world_map", "11_vip", "12_hangar_bay", "13_world_map", "15_factory",
			"16_operations", "17_satellite_uplink", "18_medical_bay", "19_global_network", "20_hostile_containment",
			"21_engineering", "22_security_stations", "23_recommended_reinforce", "25_link_account",
			"29_region_transfer_warning",
		};

		public CityGameFixture()
		{
			CloseScreens();
		}

		/// <summary>
		/// A player past the tutorials, with less food, and a farm: the recommended objective that the HUD looks for at
		/// the start is past the farm's; the city has an airstrip on its plot.
		/// </summary>
		protected override void Arrange(GameServer server)
		{
			lock (server.State.Lock)
			{
				FinishTutorials(server.State.Player);
				SetCurrency(server.State.Player, "currency4", Food);
				server.State.Player["cities"][0]["structures"].Add(JsonMapper.ToObject(Farm));
				server.State.Player["cities"][0]["structures"].Add(JsonMapper.ToObject(Airstrip));
				server.State.Player["cities"][0]["slots"].Add(JsonMapper.ToObject(AirstripSlot));
			}
		}

		private static void SetCurrency(JsonData player, string subtype, long quantity)
		{
			foreach (JsonData currency in player["currencies"])
			{
				if ((string)currency["subtype"] == subtype)
				{
					currency["quantity"] = quantity;
				}
			}
		}

		private static void FinishTutorials(JsonData player)
		{
			JsonData tutorials = new JsonData();
			tutorials.SetJsonType(JsonType.Array);
			foreach (string subtype in Tutorials)
			{
				JsonData tutorial = new JsonData();
				tutorial["subtype"] = subtype;
				tutorial["step"] = 99;
				tutorials.Add(tutorial);
			}
			player["tutorials"] = tutorials;
		}

		public City Home { get { return Player.GetHome(); } }

		public SlotSelectionPanel Plot { get { return UIController.GetUIController().mainHudPanel.GetCurrentHUD().plotPanel; } }

		/// <summary>
		/// Closes the screens open now (the start opens some), as the player closes them.
		/// </summary>
		public void CloseScreens()
		{
			for (int i = 0; i < 10 && ActivityManager.HasActivity(); i++)
			{
				ActivityManager.Close(false);
				Host.Frame();
			}
		}

		/// <summary>
		/// Taps a plot: the city's selection shows the plot panel over it.
		/// </summary>
		public SlotSelectionPanel Tap(SlotType type, int position)
		{
			CloseScreens();
			CitySelectionController.GetSelectionController().selection.SetSelectedObject(Scene.slotController.Get(type, position).gameObject);
			Host.Frame();
			return Plot;
		}

		/// <summary>
		/// Clicks one of the plot panel's buttons; opens: the screen it shows.
		/// </summary>
		public void Click(SlotButtonType type, Component opens = null)
		{
			Button button = Plot.GetButton(type);
			Assert.True(button.gameObject.activeSelf, type + " is not offered");
			button.onClick.Invoke();
			Host.Frame();
			if (opens != null)
			{
				Assert.Same(opens, GameStart.ShownPanel());
			}
		}

		/// <summary>
		/// Builds the structure in the free plot as the player does (Build, its row, the confirm) and finishes it
		/// for free from the plot; answers it once the server holds it at level 1.
		/// </summary>
		public Structure Build(StructureType type, SlotType slot, int position)
		{
			UIController ui = UIController.GetUIController();
			Tap(slot, position);
			Click(SlotButtonType.Build, ui.structureSelectPanel);
			ui.structureSelectPanel.FindStructurePanelByType(type).selectButton.onClick.Invoke();
			ui.baseConfirmPanel.confirmButton.onClick.Invoke();
			Structure built = Home.GetStructureBySlot(EnumUtils.GetSlotKey(slot), position);
			Assert.True(RunUntil(() => built.GetUidObject().HasUniqueId()));
			Tap(slot, position);
			Click(SlotButtonType.VipComplete);
			Assert.Equal(1, built.Level);
			Assert.True(RunUntil(() => ServerLevel(built.GetUidObject().GetUniqueId()) == 1));
			return built;
		}

		private long ServerLevel(long structureUid)
		{
			return OnServer(player =>
			{
				JsonData structure = Find(player["cities"][0]["structures"], "uid", structureUid);
				return structure == null ? -1 : JsonFields.Long(structure, "level");
			});
		}

		/// <summary>
		/// Reads the server stand-in's state of the player.
		/// </summary>
		public T OnServer<T>(Func<JsonData, T> read)
		{
			lock (Server.State.Lock)
			{
				return read(Server.State.Player);
			}
		}

		/// <summary>
		/// The entry of a list of the server's state whose key holds the value, or null.
		/// </summary>
		public static JsonData Find(JsonData list, string key, object value)
		{
			foreach (JsonData entry in list)
			{
				if (entry.ContainsKey(key) && entry[key].ToString() == value.ToString())
				{
					return entry;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// The city's player as a member of Iron Wolves (realm.json), with level-1 walls.
	/// </summary>
	public class CityStructuresFixture : CityGameFixture
	{
		private const string Walls = "{\"subtype\":\"walls\",\"uid\":3040,\"position\":0,\"level\":1}";

		protected override void Arrange(GameServer server)
		{
			base.Arrange(server);
			AllianceMemberStart.Join(server, 501, "member");
			lock (server.State.Lock)
			{
				server.State.Player["cities"][0]["structures"].Add(JsonMapper.ToObject(Walls));
			}
		}
	}
}
