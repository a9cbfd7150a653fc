using System;
using System.Linq;
using BelsaNex.ClientUnity.Activity;
using Darkzone.Tests.Start;
using GameServerStandIn;
using LitJson;
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Darkzone.Tests.Hero
{
	/// <summary>
	/// The game started for a player past tutorial 1 (whose headquarters the start fixture gives), who holds two
	/// helmets and is offered the starter pack and the supply bundle on sale for a day.
	/// </summary>
	public class HeroGameFixture : GameStartFixture
	{
		protected override void Arrange(GameServer server)
		{
			lock (server.State.Lock)
			{
				server.State.Player["items"].Cast<JsonData>().First(i => (string)i["subtype"] == "gear_helmet_1")["quantity"] = 2;
				server.State.Player["sales"] = new JsonData();
				server.State.Player["sales"].Add(Sale("starter_sale", "starter_pack"));
				server.State.Player["sales"].Add(Sale("supply_sale", "supply_bundle"));
				server.State.Player["tutorials"].Add(JsonMapper.ToObject("{\"subtype\":\"1_build_hq\",\"step\":99}"));
			}
		}

		private static JsonData Sale(string subtype, string purchase)
		{
			JsonData sale = new JsonData();
			sale["subtype"] = subtype;
			sale["target_purchase"] = purchase;
			sale["expire_ts"] = Answer.Now() + 86400;
			sale["active"] = true;
			return sale;
		}
	}

	/// <summary>
	/// A player with 40 premium currency and 10000 alliance currency whose hero lies in the hospital for
	/// another 3000 seconds (an instant revive: 260 premium, or 6500 alliance currency).
	/// </summary>
	public class HospitalGameFixture : HeroGameFixture
	{
		protected override void Arrange(GameServer server)
		{
			base.Arrange(server);
			lock (server.State.Lock)
			{
				JsonData player = server.State.Player;
				foreach (JsonData currency in player["currencies"])
				{
					if ((string)currency["subtype"] == "currency1")
						currency["quantity"] = 40;
					else if ((string)currency["subtype"] == "currency8")
						currency["quantity"] = 10000;
				}
				JsonData structures = player["cities"][0]["structures"];
				JsonData commandPost = structures.Cast<JsonData>().First(s => (string)s["subtype"] == "commandpost");
				JsonData hero = commandPost["heroes"][0];
				hero["return_ts"] = Answer.Now() + 3000;
				commandPost["heroes"].Clear();
				JsonData hospital = structures.Cast<JsonData>().First(s => (string)s["subtype"] == "medicalbay");
				hospital["heroes"] = new JsonData();
				hospital["heroes"].Add(hero);
			}
		}
	}

	/// <summary>
	/// What the hero tests do as the player: tap, open the screens, and read the server's state.
	/// </summary>
	public abstract class HeroScreens
	{
		protected readonly GameStartFixture game;

		protected HeroScreens(GameStartFixture game)
		{
			this.game = game;
			for (int i = 0; i < 10 && ActivityManager.HasActivity(); i++)
			{
				ActivityManager.Close(false);
				Host.Frame();
			}
		}

		protected MainHUDPanel Hud { get { return game.Scene.uiController.mainHudPanel; } }

		protected long Premium { get { return game.Player.CurrencySet.Quantity(Currency.PremiumCurrency); } }

		protected void Click(Button button)
		{
			button.onClick.Invoke();
			game.RunUntil(() => false, 0.2);
		}

		/// <summary>
		/// Opens the item store from the HUD's items button on a category; the row of the named item.
		/// </summary>
		protected ScrollElementShopExpanded OpenStore(Func<ItemsPanel, Button> category, string itemName)
		{
			Click(Hud.GetCurrentHUD().itemsHUDPanel.itemsButton);
			Click(category(Hud.itemsPanel));
			return Hud.itemsPanel.itemsCategoryPanel.scrollView.GetComponentsInChildren<ScrollElementShopExpanded>().First(r => r.itemName.text == itemName);
		}

		/// <summary>
		/// Opens the inventory as the player does, from the item store, on the given tab.
		/// </summary>
		protected InventoryPanel OpenInventory(Func<InventoryCategoryPanel, InventoryCategoryPanelButton> tab)
		{
			Click(Hud.GetCurrentHUD().itemsHUDPanel.itemsButton);
			Click(Hud.itemsPanel.speedUpButton);
			Click(Hud.itemsPanel.itemsCategoryPanel.inventoryButton);
			InventoryPanel inventory = Hud.itemsPanel.itemsCategoryPanel.inventoryPanelScript;
			Click(tab(inventory.GetComponentInChildren<InventoryCategoryPanel>()).button);
			return inventory;
		}

		protected static T Row<T>(InventoryPanel inventory, Func<T, Item> item, string subtype) where T : Component
		{
			return inventory.scrollView.GetComponentsInChildren<T>().FirstOrDefault(r => item(r).Subtype == subtype);
		}

		/// <summary>
		/// A number in the player's state on the server, read under its lock (0 when it isn't there).
		/// </summary>
		protected long Server(Func<JsonData, JsonData> find)
		{
			lock (game.Server.State.Lock)
			{
				JsonData value = find(game.Server.State.Player);
				return value == null ? 0 : value.IsInt ? (int)value : (long)value;
			}
		}

		protected static JsonData Entry(JsonData list, string subtype)
		{
			return list == null ? null : list.Cast<JsonData>().FirstOrDefault(e => (string)e["subtype"] == subtype);
		}

		protected long ServerItems(string subtype)
		{
			return Server(p => Entry(p["items"], subtype)?["quantity"]);
		}

		protected long ServerCurrency(string subtype)
		{
			return Server(p => Entry(p["currencies"], subtype)?["quantity"]);
		}

		/// <summary>
		/// The player's own hero on the server, in whichever structure it stands.
		/// </summary>
		protected static JsonData OwnHero(JsonData player)
		{
			return player["cities"][0]["structures"].Cast<JsonData>().Where(s => s.ContainsKey("heroes"))
				.SelectMany(s => s["heroes"].Cast<JsonData>()).First(h => (int)h["owner"] == (int)player["uid"]);
		}
	}
}
