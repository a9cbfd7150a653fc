// Stand-in for the game's server (not the real server): the commands of heroes, items, the item store, the
// casino and store purchases. Each checks the request against the player's state and the game data
// (molds.json), changes the state as the client's task does, and answers in the form the task reads.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using static GameServerStandIn.JsonFields;

namespace GameServerStandIn.Commands
{
	public class HeroCommands : ICommandModule
	{
		// The client's Error codes (BelsaNex.ClientFramework.Net.Common.Error) these commands answer.
		private const int ItemMissing = 10115;
		private const int InvalidReceipt = 10052;
		private const string PremiumCurrency = "currency1";
		private const string ChipsCurrency = "currency2";
		private const int MinimumExecuteLevel = 30;
		// The structure that holds the enemy heroes the player captured (the client's StructureType.Containment).
		private const string Containment = "hostilecontainment";
		// The structures a hero is stationed in (the client's HeroCache.HeroStructures), the first one found first.
		private static readonly List<string> HeroStructures = new List<string> { "commandpost", "outpost_strategic", "outpost_harvest" };

		private static readonly Random random = new Random();

		// The buffs that the client's UsePlayerItemTask gives an item kind: the stats it raises (Stat's attack
		// and defense modifier subtypes) and by how much; an item buff's source (BuffSourceType.Item).
		private const int ItemBuffSource = 1;
		private static readonly string[] Fighters = { "light_infantry", "heavy_infantry", "vehicle", "air", "basic_defense", "advanced_defense",
			"experimental_defense", "air_defense", "mech_infantry", "mech_vehicle", "mech_antiair", "mech_antipersonnel", "prototype_infantry",
			"prototype_sniper", "prototype_vehicle", "prototype_air", "alien_light_infantry", "alien_heavy_infantry", "alien_vehicle",
			"alien_air_vehicle", "hero" };
		private static readonly Dictionary<string, KeyValuePair<string[], double>> ItemBuffs = new Dictionary<string, KeyValuePair<string[], double>>
		{
			{ "combat_attack_boost", new KeyValuePair<string[], double>(Fighters.Concat(new[] { "structure" }).Select(f => f + "_attack_modifier").ToArray(), .25) },
			{ "combat_defense_boost", new KeyValuePair<string[], double>(Fighters.Select(f => f + "_defense_modifier").ToArray(), .25) },
			{ "hero_xp_boost", new KeyValuePair<string[], double>(new[] { "hero_xp_modifier" }, .25) },
			{ "march_gather_boost", new KeyValuePair<string[], double>(new[] { "march_gather_modifier" }, .5) }
		};

		// Instant-finish prices: seconds of a band, its price, and the remainder below which it stops.
		private static readonly int[,] TimeBands = {
			{ 864000, 27500, 793440 }, { 259200, 8800, 238860 }, { 86400, 3000, 69120 }, { 54000, 2000, 40140 },
			{ 28800, 1300, 22140 }, { 10800, 600, 7560 }, { 3600, 260, 1620 }, { 900, 140, 720 }, { 180, 30, 0 } };

		public void Register(CommandTable table)
		{
			table.Add("/player/buy_item", BuyItem);
			table.AddItem("/player/item", "", UseItem);
			table.Add("/player/upgrade_item", UpgradeItem);
			table.Add("/player/disassemble_item", DisassembleItem);
			table.Add("/player/spin", c => Spin(c, "spin_rewards", false));
			table.Add("/player/high_spin", c => Spin(c, "high_spin_rewards", true));
			table.Add("/player/purchase", Purchase);
			table.Add("/player/update_sales", c => null);
			table.AddItem("/city/item", "shield", UseCityItem);
			table.AddItem("/city/item", "fake_army", UseCityItem);
			table.AddItem("/city/item", "antiscout", UseCityItem);
			table.AddItem("/city/item", "boost_", UseCityItem);
			table.Add("/hero/item", UseHeroItem);
			table.Add("/hero/equip", Equip);
			table.Add("/hero/unequip", Unequip);
			table.Add("/hero/upgrade_item", UpgradeEquippedItem);
			table.Add("/hero/skill_levelup", SkillLevelUp);
			table.Add("/hero/revive", Revive);
			table.Add("/hero/find_captured", FindCaptured);
			table.Add("/hero/release", c => TakeCapturedHero(c, false));
			table.Add("/hero/execute", c => TakeCapturedHero(c, true));
		}

		// ---- items and the store

		private static JsonData BuyItem(CommandContext c)
		{
			string subtype = c.Param("item_subtype");
			int quantity = (int)LongParam(c, "quantity", 1);
			JsonData item = Mold(c, "item", subtype);
			JsonData itemCosts = Field(item, "item_costs");
			int index = (int)LongParam(c, "cost_index", 0);
			if (quantity <= 0 || itemCosts == null || index < 0 || index >= itemCosts.Count)
				throw new CommandException(Answer.InvalidRequest, "No cost " + index + " to buy " + subtype);
			Pay(c.Player, Field(itemCosts[index], "costs"), quantity);
			AddItem(c.Player, subtype, quantity, 0);
			return null;
		}

		/// <summary>
		/// A bundle gives what it contains; a chest draws one of its random rewards an item used, answered in
		/// data.rewards; a currency item gives the currency its subtype names; a boost keeps its buffs.
		/// </summary>
		private static JsonData UseItem(CommandContext c)
		{
			string subtype = c.Param("item_subtype");
			int quantity = (int)LongParam(c, "quantity", 1);
			TakeItem(c.Player, subtype, quantity, 0);
			JsonData item = Mold(c, "item", subtype);
			JsonData contains = Field(item, "contains");
			JsonData random = Field(item, "contains_random");
			if (contains != null && contains.Count > 0)
			{
				foreach (JsonData content in contains)
					AddItem(c.Player, (string)content["subtype"], Int(content, "quantity", 1) * quantity, 0);
			}
			else if (random != null && random.Count > 0)
			{
				JsonData rewards = Array();
				for (int i = 0; i < quantity; i++)
				{
					JsonData drawn = Draw(c, random, "random_reward");
					JsonData items = Field(Field(drawn, "reward"), "items");
					for (int j = 0; items != null && j < items.Count; j++)
						AddItem(c.Player, (string)items[j]["subtype"], Int(items[j], "quantity", 1), 0);
					rewards.Add(drawn);
				}
				c.Data["rewards"] = rewards;
			}
			else
			{
				string value;
				string kind = ChopValue(TrimItemSubtype(subtype, out value));
				if (kind == "currency")
					AddCurrency(c.Player, TrimItemSubtype(subtype, out value), QuantityFromString(subtype) * quantity);
				else if (kind == "vip_points")
					AddVipPoints(c, QuantityFromString(subtype) * quantity);
				else if (kind == "high_spin")
					c.Player["high_spin_enabled"] = true;
				else if (kind == "boost_currency")
					AddBuff(c.Player, System.Text.RegularExpressions.Regex.Match(subtype, "currency[0-9]+").Value + "_generate_modifier", .5, SecondsFromSubtype(subtype));
				else if (ItemBuffs.ContainsKey(kind))
					foreach (string stat in ItemBuffs[kind].Key)
						AddBuff(c.Player, stat, ItemBuffs[kind].Value, SecondsFromSubtype(subtype));
			}
			return null;
		}

		/// <summary>
		/// A buff that an item gives, kept as the client's BuffManager.AddBuff keeps it: an active item buff of
		/// the same stat lasts the longer, else a new one is added.
		/// </summary>
		private static void AddBuff(JsonData player, string stat, double modifier, long seconds)
		{
			foreach (JsonData kept in List(player, "buffs"))
				if (Str(kept, "subtype") == stat && Long(kept, "source") == ItemBuffSource && Long(kept, "expire_ts") > Answer.Now())
				{
					kept["expire_ts"] = Long(kept, "expire_ts") + seconds;
					kept["duration"] = Long(kept, "duration") + seconds;
					return;
				}
			JsonData buff = new JsonData();
			buff["subtype"] = stat;
			buff["source"] = ItemBuffSource;
			buff["value"] = 0;
			buff["modifier"] = modifier;
			buff["duration"] = seconds;
			buff["expire_ts"] = Answer.Now() + seconds;
			List(player, "buffs").Add(buff);
		}

		/// <summary>
		/// A VIP level reached gives its reward (the player default's vip_levels, by points_required).
		/// </summary>
		private static void AddVipPoints(CommandContext c, long points)
		{
			JsonData levels = Field(Mold(c, "player", null), "vip_levels");
			long before = Long(c.Player, "vip_points");
			c.Player["vip_points"] = before + points;
			int oldLevel = 0, newLevel = 0;
			for (int i = 0; levels != null && i < levels.Count; i++)
			{
				if (before >= Long(levels[i], "points_required"))
					oldLevel = i;
				if (before + points >= Long(levels[i], "points_required"))
					newLevel = i;
			}
			if (newLevel > oldLevel)
				Give(c.Player, Field(levels[newLevel], "reward"), 1);
		}

		private static JsonData UpgradeItem(CommandContext c)
		{
			string subtype = c.Param("item_subtype");
			int level = (int)c.LongParam("item_level");
			Pay(c.Player, NextLevelCosts(c, subtype, level), 1);
			TakeItem(c.Player, subtype, 1, level);
			AddItem(c.Player, subtype, 1, level + 1);
			return null;
		}

		/// <summary>
		/// A quarter of each cost paid for the gear's levels comes back, and of its first cost set once
		/// level 1 is passed, as the client's Item.GetGearDisassembleRewards reckons it.
		/// </summary>
		private static JsonData DisassembleItem(CommandContext c)
		{
			string subtype = c.Param("item_subtype");
			int level = (int)c.LongParam("item_level");
			TakeItem(c.Player, subtype, 1, level);
			JsonData item = Mold(c, "item", subtype);
			JsonData levels = Field(item, "levels");
			for (int i = level; i >= 0; i--)
			{
				if (i == 1)
					Refund(c.Player, Field(Field(item, "item_costs")[0], "costs"));
				if (levels != null && i < levels.Count)
					Refund(c.Player, Field(levels[i], "costs"));
			}
			return null;
		}

		private static void Refund(JsonData player, JsonData costs)
		{
			for (int i = 0; costs != null && i < costs.Count; i++)
			{
				int quantity = (int)(Long(costs[i], "quantity") * 0.25);
				if (quantity > 0)
					AddItem(player, (string)costs[i]["target_subtype"], quantity, 0);
			}
		}

		/// <summary>
		/// Chips are paid (a free spin once a day for the normal spin); the reward drawn is given and answered
		/// in data.subtype and data.quantity, as SpinTask reads it.
		/// </summary>
		private static JsonData Spin(CommandContext c, string table, bool high)
		{
			JsonData player = c.Player;
			JsonData playerMold = Mold(c, "player", null);
			long now = Answer.Now();
			// A free spin is due when the last one came before yesterday's midnight (UTC), as the client reckons it.
			if (!high && Long(player, "last_free_spin_ts") < now - now % 86400 - 86400)
				player["last_free_spin_ts"] = now;
			else
			{
				if (high && !Bool(player, "high_spin_enabled"))
					throw new CommandException(Answer.InvalidRequest, "High spins are not enabled");
				JsonData config = c.State.ReadJson("config.json");
				long cost = Field(config, high ? "high_spin_cost" : "spin_cost") != null ? Long(config, high ? "high_spin_cost" : "spin_cost") : high ? 50000 : 5000;
				Pay(player, Cost("currency", ChipsCurrency, cost), 1);
			}
			JsonData drawn = Draw(c, Field(playerMold, table), "random_reward");
			if (drawn == null)
				throw new CommandException(Answer.InvalidRequest, "No " + table);
			int min = Int(drawn, "min_quantity", 1), max = Math.Max(min, Int(drawn, "max_quantity", min));
			int quantity = random.Next(min, max + 1);
			Give(player, Field(drawn, "reward"), quantity);
			c.Data["subtype"] = (string)drawn["subtype"];
			c.Data["quantity"] = quantity;
			return null;
		}

		/// <summary>
		/// The store's receipt must be for this purchase's product ("dz_" and the subtype); the reward is
		/// given once a receipt.
		/// </summary>
		private static JsonData Purchase(CommandContext c)
		{
			string subtype = c.Param("purchase_subtype");
			JsonData receipt;
			try { receipt = JsonMapper.ToObject(c.Param("receipt")); }
			catch (JsonException) { throw new CommandException(InvalidReceipt, "Receipt is not JSON"); }
			string transaction = Str(receipt, "TransactionID");
			if (Str(receipt, "Payload") != "dz_" + subtype || transaction == null || Has(c.Player, "receipts", transaction))
				throw new CommandException(InvalidReceipt, "Receipt not valid for " + subtype);
			List(c.Player, "receipts").Add(transaction);
			Give(c.Player, Field(Mold(c, "purchase", subtype), "reward"), 1);
			return null;
		}

		/// <summary>
		/// Shield, fake army and anti-scout items used on a city, and speedups used on its production queues.
		/// </summary>
		private static JsonData UseCityItem(CommandContext c)
		{
			string subtype = c.Param("item_subtype");
			JsonData city = FindByUid(List(c.Player, "cities"), c.LongParam("city_uid"));
			if (city == null)
				throw new CommandException(Answer.InvalidRequest, "No such city");
			TakeItem(c.Player, subtype, (int)LongParam(c, "quantity", 1), 0);
			string value;
			string kind = ChopValue(TrimItemSubtype(subtype, out value));
			string field = kind.Contains("shield") ? "shield_until_ts" : kind.Contains("fake_army") ? "fake_army_until_ts"
				: kind.Contains("antiscout") ? "antiscout_until_ts" : null;
			if (field != null)
				city[field] = Math.Max(Long(city, field), Answer.Now()) + SecondsFromSubtype(subtype);
			return null;
		}

		// ---- heroes

		/// <summary>
		/// An item used on the player's own hero; a rename also on an enemy hero held in the player's containment.
		/// </summary>
		private static JsonData UseHeroItem(CommandContext c)
		{
			JsonData hero = c.Params.Has("hero_name") ? HeldHero(c) ?? OwnHero(c) : OwnHero(c);
			string subtype = c.Param("item_subtype");
			int quantity = (int)LongParam(c, "quantity", 1);
			TakeItem(c.Player, subtype, quantity, 0);
			string value;
			string kind = ChopValue(TrimItemSubtype(subtype, out value));
			if (subtype == "hero_skill_reset" || subtype == "hero_monster_skill_reset")
			{
				string category = subtype == "hero_monster_skill_reset" ? "category2" : "category1";
				foreach (JsonData skill in List(hero, "skills"))
					if (Str(Field(Mold(c, "hero_skill", (string)skill["subtype"]), "category"), "subtype") == category)
						skill["level"] = 0;
			}
			else if (c.Params.Has("hero_name"))
				hero["name"] = c.Param("hero_name");
			else if (c.Params.Has("hero_icon"))
				hero["icon"] = (int)c.LongParam("hero_icon");
			else if (kind.Contains("energy"))
				hero["energy"] = Long(hero, "energy") + QuantityFromString(subtype) * quantity;
			else if (kind.Contains("xp"))
				hero["xp"] = Long(hero, "xp") + QuantityFromString(subtype) * quantity;
			return null;
		}

		private static JsonData Equip(CommandContext c)
		{
			JsonData hero = OwnHero(c);
			string subtype = c.Param("item_subtype");
			int level = (int)c.LongParam("item_level");
			TakeItem(c.Player, subtype, 1, level);
			List(hero, "equipped").Add(Item(subtype, 1, level));
			return null;
		}

		private static JsonData Unequip(CommandContext c)
		{
			JsonData hero = OwnHero(c);
			JsonData gear = Equipped(hero, c.Param("item_subtype"), (int)c.LongParam("item_level"));
			Remove(List(hero, "equipped"), gear);
			AddItem(c.Player, (string)gear["subtype"], 1, Int(gear, "level", 0));
			return null;
		}

		private static JsonData UpgradeEquippedItem(CommandContext c)
		{
			JsonData hero = OwnHero(c);
			string subtype = c.Param("item_subtype");
			int level = (int)c.LongParam("item_level");
			JsonData gear = Equipped(hero, subtype, level);
			Pay(c.Player, NextLevelCosts(c, subtype, level), 1);
			gear["level"] = level + 1;
			return null;
		}

		private static JsonData SkillLevelUp(CommandContext c)
		{
			JsonData hero = OwnHero(c);
			string subtype = c.Param("skill_subtype");
			long quantity = c.LongParam("quantity");
			JsonData levels = Field(Mold(c, "hero_skill", subtype), "levels");
			JsonData skill = Find(List(hero, "skills"), subtype);
			if (skill == null)
			{
				skill = new JsonData();
				skill["subtype"] = subtype;
				skill["level"] = 0;
				List(hero, "skills").Add(skill);
			}
			if (quantity <= 0 || levels == null || Long(skill, "level") + quantity > levels.Count - 1)
				throw new CommandException(Answer.InvalidRequest, "Skill can't rise " + quantity + " levels");
			skill["level"] = Long(skill, "level") + quantity;
			return null;
		}

		/// <summary>
		/// The hero leaves the hospital for the first hero structure; the price of the time left is paid in
		/// premium or alliance currency (25 times the premium price).
		/// </summary>
		private static JsonData Revive(CommandContext c)
		{
			JsonData hero = OwnHero(c);
			long seconds = Long(hero, "return_ts") - Answer.Now();
			if (seconds <= 0)
				throw new CommandException(Answer.InvalidRequest, "Hero is not waiting to revive");
			string currency = c.Param("currency_subtype");
			long price = TimeCost(seconds) * (currency == PremiumCurrency ? 1 : 25);
			Pay(c.Player, Cost("currency", currency, price), 1);
			hero["return_ts"] = 0;
			JsonData from = null, to = null;
			foreach (JsonData city in List(c.Player, "cities"))
				foreach (JsonData structure in List(city, "structures"))
				{
					if (Contains(List(structure, "heroes"), hero))
						from = structure;
					else if (to == null && HeroStructures.Contains(Str(structure, "subtype")))
						to = structure;
				}
			if (from != null && to != null)
			{
				Remove(List(from, "heroes"), hero);
				List(to, "heroes").Add(hero);
			}
			return null;
		}

		/// <summary>
		/// Where the player's captured hero is held: the player's "_heroes" (captured_heroes molds).
		/// </summary>
		private static JsonData FindCaptured(CommandContext c)
		{
			return Field(c.Player, "_heroes") ?? Array();
		}

		/// <summary>
		/// An enemy hero held in one of the player's prisons leaves it; an executed one must be of level 30
		/// or above, and leaves its loot.
		/// </summary>
		private static JsonData TakeCapturedHero(CommandContext c, bool execute)
		{
			long uid = c.LongParam("hero_uid");
			foreach (JsonData city in List(c.Player, "cities"))
				foreach (JsonData structure in List(city, "structures"))
				{
					JsonData hero = FindByUid(List(structure, "heroes"), uid);
					if (hero == null || Long(hero, "owner") == Long(c.Player, "uid"))
						continue;
					if (execute && HeroLevel(c, hero) < MinimumExecuteLevel)
						throw new CommandException(Answer.InvalidRequest, "Hero below level " + MinimumExecuteLevel);
					Remove(List(structure, "heroes"), hero);
					if (execute)
						Loot(c, structure);
					return null;
				}
			throw new CommandException(Answer.InvalidRequest, "No captured hero " + uid);
		}

		/// <summary>
		/// The first item of the prison level's first execute reward is the loot, answered in data.reward.
		/// </summary>
		private static void Loot(CommandContext c, JsonData prison)
		{
			JsonData levels = Field(Mold(c, "structure", Str(prison, "subtype")), "levels");
			int level = Int(prison, "level", 0);
			JsonData rewards = levels != null && level < levels.Count ? Field(levels[level], "execute_rewards") : null;
			JsonData items = rewards != null && rewards.Count > 0 ? Field(Field(rewards[0], "reward"), "items") : null;
			if (items == null || items.Count == 0)
				return;
			AddItem(c.Player, (string)items[0]["subtype"], Int(items[0], "quantity", 1), 0);
			c.Data["reward"] = Item((string)items[0]["subtype"], Int(items[0], "quantity", 1), 0);
		}

		private static JsonData OwnHero(CommandContext c)
		{
			long uid = c.LongParam("hero_uid");
			foreach (JsonData city in List(c.Player, "cities"))
				foreach (JsonData structure in List(city, "structures"))
				{
					JsonData hero = FindByUid(List(structure, "heroes"), uid);
					if (hero != null && (!hero.ContainsKey("owner") || Long(hero, "owner") == Long(c.Player, "uid")))
						return hero;
				}
			throw new CommandException(Answer.InvalidRequest, "No hero " + uid);
		}

		/// <summary>
		/// The enemy hero of the request's hero_uid held in one of the player's prisons, or null.
		/// </summary>
		private static JsonData HeldHero(CommandContext c)
		{
			long uid = c.LongParam("hero_uid");
			foreach (JsonData city in List(c.Player, "cities"))
				foreach (JsonData structure in List(city, "structures"))
				{
					JsonData hero = FindByUid(List(structure, "heroes"), uid);
					if (hero != null && Str(structure, "subtype") == Containment && Long(hero, "owner") != Long(c.Player, "uid"))
						return hero;
				}
			return null;
		}

		internal static int HeroLevel(CommandContext c, JsonData hero)
		{
			JsonData levels = Field(Mold(c, "hero", Str(hero, "subtype")), "levels");
			int level = 0;
			for (int i = 0; levels != null && i < levels.Count; i++)
				if (Long(hero, "xp") >= Long(levels[i], "xp_required"))
					level = i;
			return level;
		}

		private static JsonData Equipped(JsonData hero, string subtype, int level)
		{
			foreach (JsonData gear in List(hero, "equipped"))
				if (Str(gear, "subtype") == subtype && Int(gear, "level", 0) == level)
					return gear;
			throw new CommandException(ItemMissing, "Hero wears no " + subtype + " of level " + level);
		}

		private static JsonData NextLevelCosts(CommandContext c, string subtype, int level)
		{
			JsonData levels = Field(Mold(c, "item", subtype), "levels");
			if (levels == null || level + 1 >= levels.Count)
				throw new CommandException(Answer.InvalidRequest, subtype + " has no level " + (level + 1));
			return Field(levels[level + 1], "costs");
		}

		// ---- the player's currencies and items

		/// <summary>
		/// Every cost is checked before any is taken, so a refused payment takes nothing.
		/// </summary>
		private static void Pay(JsonData player, JsonData costs, long multiplier)
		{
			for (int pass = 0; pass < 2; pass++)
				for (int i = 0; costs != null && i < costs.Count; i++)
				{
					JsonData cost = costs[i];
					string target = (string)cost["target_subtype"];
					long quantity = Long(cost, "quantity") * multiplier;
					bool currency = Str(cost, "subtype") == "currency";
					long held = currency ? Quantity(List(player, "currencies"), target, -1) : Quantity(List(player, "items"), target, 0);
					if (pass == 0 && held < quantity)
						throw new CommandException(currency ? Answer.InvalidRequest : ItemMissing, "Not enough " + target);
					if (pass == 1 && currency)
						AddCurrency(player, target, -quantity);
					else if (pass == 1)
						TakeItem(player, target, (int)quantity, 0);
				}
		}

		/// <summary>
		/// A reward's currencies and items, times the quantity.
		/// </summary>
		private static void Give(JsonData player, JsonData reward, int quantity)
		{
			JsonData currencies = Field(reward, "currencies"), items = Field(reward, "items");
			for (int i = 0; currencies != null && i < currencies.Count; i++)
				AddCurrency(player, (string)currencies[i]["subtype"], Long(currencies[i], "quantity") * quantity);
			for (int i = 0; items != null && i < items.Count; i++)
				AddItem(player, (string)items[i]["subtype"], Int(items[i], "quantity", 1) * quantity, 0);
		}

		private static void AddCurrency(JsonData player, string subtype, long delta)
		{
			JsonData currency = Find(List(player, "currencies"), subtype);
			if (currency == null)
			{
				currency = new JsonData();
				currency["subtype"] = subtype;
				currency["quantity"] = 0L;
				List(player, "currencies").Add(currency);
			}
			currency["quantity"] = Long(currency, "quantity") + delta;
		}

		internal static void AddItem(JsonData player, string subtype, int quantity, int level)
		{
			foreach (JsonData item in List(player, "items"))
				if (Str(item, "subtype") == subtype && Int(item, "level", 0) == level)
				{
					item["quantity"] = Int(item, "quantity", 0) + quantity;
					return;
				}
			List(player, "items").Add(Item(subtype, quantity, level));
		}

		private static void TakeItem(JsonData player, string subtype, int quantity, int level)
		{
			JsonData items = List(player, "items");
			foreach (JsonData item in items)
				if (Str(item, "subtype") == subtype && Int(item, "level", 0) == level && Int(item, "quantity", 0) >= quantity && quantity > 0)
				{
					item["quantity"] = Int(item, "quantity", 0) - quantity;
					if (Int(item, "quantity", 0) == 0)
						Remove(items, item);
					return;
				}
			throw new CommandException(ItemMissing, "Not enough " + subtype + " of level " + level);
		}

		/// <summary>
		/// How much of a subtype a list holds, at one level (or any level with -1).
		/// </summary>
		private static long Quantity(JsonData list, string subtype, int level)
		{
			long quantity = 0;
			foreach (JsonData entry in list)
				if (Str(entry, "subtype") == subtype && (level < 0 || Int(entry, "level", 0) == level))
					quantity += Long(entry, "quantity");
			return quantity;
		}

		private static JsonData Item(string subtype, int quantity, int level)
		{
			JsonData item = new JsonData();
			item["subtype"] = subtype;
			item["quantity"] = quantity;
			item["level"] = level;
			return item;
		}

		private static JsonData Cost(string kind, string target, long quantity)
		{
			JsonData cost = new JsonData();
			cost["subtype"] = kind;
			cost["target_subtype"] = target;
			cost["quantity"] = quantity;
			JsonData costs = Array();
			costs.Add(cost);
			return costs;
		}

		/// <summary>
		/// One of a list of random rewards, by their chances; an entry that only names its mold is read from
		/// the game data of the given type.
		/// </summary>
		private static JsonData Draw(CommandContext c, JsonData rewards, string type)
		{
			if (rewards == null || rewards.Count == 0)
				return null;
			List<JsonData> full = new List<JsonData>();
			double total = 0;
			foreach (JsonData entry in rewards)
			{
				JsonData reward = entry.ContainsKey("reward") ? entry : Merge(Mold(c, type, Str(entry, "subtype")), entry);
				full.Add(reward);
				total += Double(reward, "chance");
			}
			double roll = random.NextDouble() * total;
			foreach (JsonData reward in full)
			{
				roll -= Double(reward, "chance");
				if (roll < 0)
					return reward;
			}
			return full[full.Count - 1];
		}

		private static long TimeCost(long seconds)
		{
			long price = 0;
			for (int i = 0; i < TimeBands.GetLength(0); i++)
				while (seconds > TimeBands[i, 2])
				{
					price += TimeBands[i, 1];
					seconds -= TimeBands[i, 0];
				}
			return seconds > 0 ? price + TimeBands[TimeBands.GetLength(0) - 1, 1] : price;
		}

		// ---- the game data: a type's default mold with a subtype's values over it

		private static JsonData Mold(CommandContext c, string type, string subtype)
		{
			JsonData molds = c.State.ReadJson("molds.json");
			JsonData byType = Field(molds, type);
			if (byType == null)
				throw new CommandException(Answer.InvalidRequest, "No game data of " + type);
			if (subtype == null)
				return byType;
			JsonData mold = Field(Field(byType, "subtypes"), subtype);
			if (mold == null)
				throw new CommandException(Answer.InvalidRequest, "No " + type + " " + subtype);
			JsonData merged = Merge(byType, mold);
			merged["subtype"] = subtype;
			return merged;
		}

		private static JsonData Merge(JsonData under, JsonData over)
		{
			JsonData merged = new JsonData();
			merged.SetJsonType(JsonType.Object);
			foreach (string key in under.Keys)
				if (key != "subtypes")
					merged[key] = under[key];
			foreach (string key in over.Keys)
				merged[key] = over[key];
			return merged;
		}

		// ---- JSON helpers

		private static JsonData FindByUid(JsonData list, long uid)
		{
			foreach (JsonData entry in list)
				if (Long(entry, "uid") == uid)
					return entry;
			return null;
		}

		private static bool Has(JsonData data, string key, string value)
		{
			foreach (JsonData entry in List(data, key))
				if ((string)entry == value)
					return true;
			return false;
		}

		private static bool Contains(JsonData list, JsonData entry)
		{
			foreach (JsonData e in list)
				if (ReferenceEquals(e, entry))
					return true;
			return false;
		}

		private static int Int(JsonData data, string key, int fallback)
		{
			return Field(data, key) == null ? fallback : (int)Long(data, key);
		}

		private static double Double(JsonData data, string key)
		{
			JsonData value = Field(data, key);
			return value == null ? 0 : value.IsDouble ? (double)value : Long(data, key);
		}

		private static long LongParam(CommandContext c, string name, long fallback)
		{
			return c.Params.Has(name) ? c.LongParam(name) : fallback;
		}

		// ---- item subtypes: "<kind>_<value>", e.g. "currency4_30k", "antiscout_1d" (as the client's ItemUtils reads them)

		private static string TrimItemSubtype(string subtype, out string value)
		{
			int underscore = subtype.LastIndexOf('_');
			value = null;
			if (underscore < 0 || subtype.Length - underscore - 1 < 2)
				return subtype;
			string tail = subtype.Substring(underscore + 1);
			string digits = char.IsDigit(tail[tail.Length - 1]) ? tail : tail.Substring(0, tail.Length - 1);
			if (digits.Length == 0 || !long.TryParse(digits, out _) || (digits != tail && "smhdwkb".IndexOf(tail[tail.Length - 1]) < 0))
				return subtype;
			value = tail;
			return subtype.Substring(0, underscore);
		}

		private static string ChopValue(string text)
		{
			return text.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
		}

		private static long QuantityFromString(string subtype)
		{
			string value;
			TrimItemSubtype(subtype, out value);
			if (value == null)
				return 0;
			char suffix = value[value.Length - 1];
			long number;
			long.TryParse(char.IsDigit(suffix) ? value : value.Substring(0, value.Length - 1), out number);
			return suffix == 'b' ? number * 1000000000 : suffix == 'm' ? number * 1000000 : suffix == 'k' ? number * 1000 : number;
		}

		private static long SecondsFromSubtype(string subtype)
		{
			string value;
			TrimItemSubtype(subtype, out value);
			if (value == null || char.IsDigit(value[value.Length - 1]))
				return 0;
			long number;
			long.TryParse(value.Substring(0, value.Length - 1), out number);
			switch (value[value.Length - 1])
			{
				case 's': return number;
				case 'm': return number * 60;
				case 'h': return number * 3600;
				case 'd': return number * 86400;
				case 'w': return number * 604800;
				default: return 0;
			}
		}
	}
}
