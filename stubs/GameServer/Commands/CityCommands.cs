// Stand-in for the game's server (not the real server): the commands of the city, its structures, research
// and units. Each checks the request against the player's state and the game data (molds.json), changes the
// state as the client's task does, and answers in the form the task reads. Timed work (a build, an upgrade,
// a research, a production queue) is kept with its finish time and settled when a later command comes.
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using static GameServerStandIn.JsonFields;

namespace GameServerStandIn.Commands
{
	public class CityCommands : ICommandModule
	{
		// The client's Error codes (BelsaNex.ClientFramework.Net.Common.Error) these commands answer.
		private const int Sync = 10051;
		private const int ItemMissing = 10115;
		private const string PremiumCurrency = "currency1";
		private const string HospitalQueue = "hospital";
		// The client's ProductionQueue.HospitalTimeMultiplier / HospitalCostMultiplier.
		private const double HospitalTimeMultiplier = 0.05;
		private const double HospitalCostMultiplier = 0.02;

		// Unit prices in premium currency (the client's CostUtils unit bands): band size and price.
		private static readonly long[,] UnitCurrencyBandsRegular = { { 6000000, 330 }, { 2000000, 120 }, { 500000, 40 }, { 150000, 16 }, { 30000, 4 } };
		private static readonly long[,] UnitCurrencyBandsRare = { { 600000, 330 }, { 200000, 120 }, { 50000, 40 }, { 15000, 16 }, { 3000, 4 } };
		private static readonly long[,] UnitTimeBands = {
			{ 864000, 2750, 793440 }, { 259200, 880, 238860 }, { 86400, 300, 69120 }, { 54000, 200, 40140 },
			{ 28800, 130, 22140 }, { 10800, 60, 7560 }, { 3600, 26, 1620 }, { 900, 14, 720 }, { 180, 3, 0 } };

		public void Register(CommandTable table)
		{
			table.Add("/city/build", c => Build(c, false));
			table.Add("/city/instant_build", c => Build(c, true));
			table.Add("/structure/upgrade", c => UpgradeStructure(c, false));
			table.Add("/structure/instant_upgrade", c => UpgradeStructure(c, true));
			table.Add("/structure/instant_complete", CompleteStructure);
			table.AddItem("/structure/item", "structure_move", MoveStructure);
			table.AddItem("/structure/item", "boost_", c => Boost(c, Structure(c).Structure));
			table.AddItem("/research/item", "boost_", c => Boost(c, Find(List(c.Player, "research"), c.Param("research_subtype"))));
			table.Add("/structure/collect", c => Collect(c, new List<JsonData> { Structure(c).Structure }));
			table.Add("/city/collect", c => Collect(c, List(Settled(c, City(c)), "structures")));
			table.Add("/player/collect", c => Collect(c, null));
			table.Add("/research/upgrade", c => UpgradeResearch(c, false));
			table.Add("/research/instant_upgrade", c => UpgradeResearch(c, true));
			table.Add("/research/instant_complete", CompleteResearch);
			table.Add("/structure/produce_multi", c => Produce(c, false));
			table.Add("/structure/instant_produce_multi", c => Produce(c, true));
			table.Add("/structure/shelter", c => MoveUnits(c, true));
			table.Add("/structure/unshelter", c => MoveUnits(c, false));
			table.Add("/city/recall", Recall);
		}

		// ---- structures

		/// <summary>
		/// A new structure in a free position of its slot, within the city's allowance: level 1 at once for
		/// premium currency, else level 0 building until its level-1 time is up. Answers data.uid, data.heroes.
		/// </summary>
		private static JsonData Build(CommandContext c, bool instant)
		{
			JsonData city = Settled(c, City(c));
			string subtype = c.Param("structure_subtype");
			int position = (int)c.LongParam("position");
			JsonData mold = Mold(c, "structure", subtype);
			string slot = Str(Field(mold, "slot"), "subtype");
			if (StructureAt(c, city, slot, position) != null)
				throw new CommandException(Sync, "Position " + position + " of " + slot + " is taken");
			if (Count(city["structures"], subtype) >= Allowance(c, city, subtype))
				throw new CommandException(Sync, "No allowance left for " + subtype);
			JsonData level = Level(mold, 1);
			CheckRequirements(c, city, level);
			Pay(c, level, instant);

			JsonData structure = new JsonData();
			structure["subtype"] = subtype;
			structure["uid"] = NextUid(c.Player);
			structure["position"] = position;
			structure["slot"] = new JsonData();
			structure["slot"]["subtype"] = slot;
			structure["level"] = instant ? 1 : 0;
			structure["upgrade_ts"] = instant ? 0L : Answer.Now() + Long(level, "upgrade_cost");
			List(city, "structures").Add(structure);

			c.Data["uid"] = structure["uid"];
			c.Data["heroes"] = Array();
			return null;
		}

		private static JsonData UpgradeStructure(CommandContext c, bool instant)
		{
			StructureInCity found = Structure(c);
			JsonData structure = found.Structure;
			if (Int(structure, "level") < 1 || Long(structure, "upgrade_ts") > 0)
				throw new CommandException(Sync, "Structure " + Long(structure, "uid") + " can't be upgraded now");
			JsonData level = Level(Mold(c, "structure", Str(structure, "subtype")), Int(structure, "level") + 1);
			CheckRequirements(c, found.City, level);
			Pay(c, level, instant);
			StartUpgrade(structure, level, instant);
			return null;
		}

		// Unsettled: a build whose time is already up (a free finish of a 0 s build) is finished here, not refused.
		private static JsonData CompleteStructure(CommandContext c)
		{
			JsonData structure = Structure(c, false).Structure;
			if (Long(structure, "upgrade_ts") <= 0)
				throw new CommandException(Sync, "Structure " + Long(structure, "uid") + " is not upgrading");
			FinishUpgrade(structure);
			return null;
		}

		/// <summary>
		/// A structure move item moves the structure to the given free position of its slot.
		/// </summary>
		private static JsonData MoveStructure(CommandContext c)
		{
			StructureInCity found = Structure(c);
			int position = (int)c.LongParam("position");
			string slot = SlotOf(c, found.Structure);
			if (StructureAt(c, found.City, slot, position) != null)
				throw new CommandException(Sync, "Position " + position + " of " + slot + " is taken");
			TakeItem(c.Player, c.Param("item_subtype"), 1);
			found.Structure["position"] = position;
			return null;
		}

		/// <summary>
		/// Speed-up items (boost_&lt;value&gt;&lt;s|m|h|d|w&gt;, the client's ItemUtils.GetSecondsFromSubtype) take their
		/// time off a running upgrade; one that reaches now finishes it.
		/// </summary>
		private static JsonData Boost(CommandContext c, JsonData upgradeable)
		{
			if (upgradeable == null || Long(upgradeable, "upgrade_ts") <= 0)
				throw new CommandException(Sync, "Nothing is upgrading to boost");
			string item = c.Param("item_subtype");
			int quantity = c.Params.Get("quantity") != null ? (int)c.LongParam("quantity") : 1;
			TakeItem(c.Player, item, quantity);
			upgradeable["upgrade_ts"] = Long(upgradeable, "upgrade_ts") - BoostSeconds(item) * quantity;
			if (Long(upgradeable, "upgrade_ts") <= Answer.Now())
				FinishUpgrade(upgradeable);
			return null;
		}

		private static long BoostSeconds(string item)
		{
			long value;
			if (!long.TryParse(item.Substring(item.LastIndexOf('_') + 1).TrimEnd('s', 'm', 'h', 'd', 'w'), out value))
				return 0;
			switch (item[item.Length - 1])
			{
				case 's': return value;
				case 'm': return value * 60;
				case 'h': return value * 3600;
				case 'd': return value * 86400;
				case 'w': return value * 604800;
				default: return 0;
			}
		}

		/// <summary>
		/// The currencies stored in the given structures (all of the player's, with none given) go to the
		/// player.
		/// </summary>
		private static JsonData Collect(CommandContext c, IEnumerable structures)
		{
			if (structures == null)
			{
				List<JsonData> all = new List<JsonData>();
				foreach (JsonData city in List(c.Player, "cities"))
					foreach (JsonData structure in List(Settled(c, city), "structures"))
						all.Add(structure);
				structures = all;
			}

			foreach (JsonData structure in structures)
			{
				foreach (JsonData currency in List(structure, "currencies"))
					AddCurrency(c.Player, Str(currency, "subtype"), Long(currency, "quantity"));
				structure["currencies"] = Array();
			}
			return null;
		}

		private static void StartUpgrade(JsonData upgradeable, JsonData level, bool instant)
		{
			if (instant)
				upgradeable["level"] = Int(upgradeable, "level") + 1;
			else
				upgradeable["upgrade_ts"] = Answer.Now() + Long(level, "upgrade_cost");
		}

		private static void FinishUpgrade(JsonData upgradeable)
		{
			upgradeable["level"] = Int(upgradeable, "level") + 1;
			upgradeable["upgrade_ts"] = 0L;
		}

		// ---- research

		private static JsonData UpgradeResearch(CommandContext c, bool instant)
		{
			SettleResearch(c.Player);
			string subtype = c.Param("research_subtype");
			JsonData research = Find(List(c.Player, "research"), subtype);
			if (research == null)
			{
				research = new JsonData();
				research["subtype"] = subtype;
				research["level"] = 0;
				List(c.Player, "research").Add(research);
			}
			if (Long(research, "upgrade_ts") > 0)
				throw new CommandException(Sync, "Research " + subtype + " is already upgrading");
			if (!instant)
				foreach (JsonData other in List(c.Player, "research"))
					if (Long(other, "upgrade_ts") > 0)
						throw new CommandException(Sync, "Research " + Str(other, "subtype") + " is in progress");

			JsonData level = Level(Mold(c, "research", subtype), Int(research, "level") + 1);
			CheckRequirements(c, Home(c), level);
			Pay(c, level, instant);
			StartUpgrade(research, level, instant);
			return null;
		}

		private static JsonData CompleteResearch(CommandContext c)
		{
			JsonData research = Find(List(c.Player, "research"), c.Param("research_subtype"));
			if (research == null || Long(research, "upgrade_ts") <= 0)
				throw new CommandException(Sync, "Research " + c.Param("research_subtype") + " is not upgrading");
			FinishUpgrade(research);
			return null;
		}

		private static void SettleResearch(JsonData player)
		{
			foreach (JsonData research in List(player, "research"))
				if (Long(research, "upgrade_ts") > 0 && Long(research, "upgrade_ts") <= Answer.Now())
					FinishUpgrade(research);
		}

		// ---- units

		/// <summary>
		/// Training (or, in a hospital, healing) of the listed units: timed through the structure's production
		/// queue for the units' costs, or at once for premium currency (priced as the client's
		/// Unit.GetPremiumCosts), taking what the player holds of the costs as well.
		/// </summary>
		private static JsonData Produce(CommandContext c, bool instant)
		{
			StructureInCity found = Structure(c);
			JsonData city = found.City, structure = found.Structure;
			string queueSubtype = Str(Mold(c, "structure", Str(structure, "subtype")), "target_production_queue");
			bool hospital = queueSubtype == HospitalQueue;
			JsonData queue = queueSubtype == null ? null : Find(List(city, "production_queues"), queueSubtype);
			if (queue == null)
				throw new CommandException(Sync, "Structure " + Long(structure, "uid") + " has no production queue");

			List<string> subtypes = c.Params.GetAll("unit_subtypes[]");
			List<string> quantities = c.Params.GetAll("unit_quantities[]");
			if (subtypes.Count == 0 || subtypes.Count != quantities.Count)
				throw new CommandException(Answer.InvalidRequest, "Units and quantities don't match");

			// Everything is checked before anything changes, so a refused request changes nothing.
			JsonData costs = Array();
			long seconds = 0, premium = 0;
			for (int i = 0; i < subtypes.Count; i++)
			{
				long quantity = long.Parse(quantities[i]);
				JsonData unit = Mold(c, "unit", subtypes[i]);
				if (quantity <= 0 || (hospital && Quantity(List(structure, "units"), subtypes[i]) < quantity))
					throw new CommandException(Sync, "No " + quantity + " units of " + subtypes[i] + " to " + (hospital ? "heal" : "train"));
				long unitSeconds = ProductionSeconds(unit, quantity, hospital);
				seconds += unitSeconds;
				premium += TimeCost(unitSeconds);
				foreach (JsonData cost in ProductionCosts(unit, quantity, hospital))
				{
					premium += CostInPremium(c, Str(cost, "target_subtype"), Long(cost, "quantity"));
					costs.Add(cost);
				}
			}
			if (instant && Held(c.Player, PremiumCurrency) < premium)
				throw new CommandException(Sync, "Not enough " + PremiumCurrency);
			if (!instant)
				PayCosts(c.Player, costs);
			else
			{
				AddCurrency(c.Player, PremiumCurrency, -premium);
				foreach (JsonData cost in costs)
					AddCurrency(c.Player, Str(cost, "target_subtype"), -Math.Min(Held(c.Player, Str(cost, "target_subtype")), Long(cost, "quantity")));
			}

			long now = Answer.Now();
			if (!instant && Long(queue, "finish_ts") < now)
			{
				queue["start_ts"] = now;
				queue["finish_ts"] = now;
			}
			if (!instant)
				queue["finish_ts"] = Long(queue, "finish_ts") + seconds;
			for (int i = 0; i < subtypes.Count; i++)
			{
				if (hospital)
					TakeUnits(List(structure, "units"), subtypes[i], long.Parse(quantities[i]));
				AddUnits(instant ? List(city, "units") : List(queue, "units"), subtypes[i], long.Parse(quantities[i]));
			}
			return null;
		}

		/// <summary>
		/// Units between the city and its shelter: into the shelter up to its unit capacity, or back out.
		/// </summary>
		private static JsonData MoveUnits(CommandContext c, bool intoShelter)
		{
			StructureInCity found = Structure(c);
			JsonData cityUnits = List(found.City, "units"), shelterUnits = List(found.Structure, "units");
			List<string> subtypes = c.Params.GetAll("unit_subtypes[]");
			List<string> quantities = c.Params.GetAll("unit_quantities[]");
			if (subtypes.Count == 0 || subtypes.Count != quantities.Count)
				throw new CommandException(Answer.InvalidRequest, "Units and quantities don't match");

			long total = 0;
			foreach (JsonData unit in shelterUnits)
				total += Long(unit, "quantity");
			for (int i = 0; i < subtypes.Count; i++)
			{
				long quantity = long.Parse(quantities[i]);
				if (quantity <= 0 || Quantity(intoShelter ? cityUnits : shelterUnits, subtypes[i]) < quantity)
					throw new CommandException(Sync, "Not enough " + subtypes[i]);
				total += quantity;
			}
			JsonData level = Level(Mold(c, "structure", Str(found.Structure, "subtype")), Int(found.Structure, "level"));
			if (intoShelter && total > Long(level, "unit_capacity"))
				throw new CommandException(Sync, "The shelter holds " + Long(level, "unit_capacity") + " units");

			for (int i = 0; i < subtypes.Count; i++)
			{
				TakeUnits(intoShelter ? cityUnits : shelterUnits, subtypes[i], long.Parse(quantities[i]));
				AddUnits(intoShelter ? shelterUnits : cityUnits, subtypes[i], long.Parse(quantities[i]));
			}
			return null;
		}

		/// <summary>
		/// The player's units stationed with another player at x,y come back to the given city.
		/// </summary>
		private static JsonData Recall(CommandContext c)
		{
			JsonData city = City(c);
			long target = c.LongParam("target_uid");
			long x = c.LongParam("x"), y = c.LongParam("y");
			JsonData stations = List(c.Player, "_stationed_units");
			foreach (JsonData station in stations)
				if (Long(station, "player") == target && Long(station, "x") == x && Long(station, "y") == y)
				{
					foreach (JsonData unit in List(station, "units"))
						AddUnits(List(city, "units"), Str(unit, "subtype"), Long(unit, "quantity"));
					Remove(stations, station);
					return null;
				}
			throw new CommandException(Sync, "No units stationed at " + x + "," + y + " with " + target);
		}

		/// <summary>
		/// The client's Unit.GetProductionCosts: each cost times the quantity, a hospital's scaled down and
		/// rounded up.
		/// </summary>
		private static JsonData ProductionCosts(JsonData unit, long quantity, bool hospital)
		{
			JsonData costs = Array();
			foreach (JsonData cost in List(unit, "costs"))
			{
				long amount = Long(cost, "quantity") * quantity;
				if (hospital)
					amount = (long)Math.Ceiling(amount * HospitalCostMultiplier);
				if (amount <= 0)
					continue;
				JsonData scaled = new JsonData();
				scaled["subtype"] = Str(cost, "subtype") ?? "currency";
				scaled["target_subtype"] = Str(cost, "target_subtype");
				scaled["quantity"] = amount;
				costs.Add(scaled);
			}
			return costs;
		}

		private static long ProductionSeconds(JsonData unit, long quantity, bool hospital)
		{
			double seconds = Long(unit, "build_cost");
			if (hospital)
				seconds *= HospitalTimeMultiplier;
			return (long)Math.Ceiling(seconds * quantity);
		}

		private static long CostInPremium(CommandContext c, string currencySubtype, long quantity)
		{
			JsonData currency = Mold(c, "currency", currencySubtype);
			if (Bool(currency, "premium"))
				return quantity;
			long[,] bands = Bool(currency, "rare") ? UnitCurrencyBandsRare : UnitCurrencyBandsRegular;
			return BandPrice(bands, quantity);
		}

		// The premium price of a quantity: each band's price for each whole band, the smallest band's
		// price for what is left.
		internal static long BandPrice(long[,] bands, long quantity)
		{
			long price = 0;
			for (int i = 0; i < bands.GetLength(0); i++)
				while (quantity >= bands[i, 0])
				{
					price += bands[i, 1];
					quantity -= bands[i, 0];
				}
			return quantity > 0 ? price + bands[bands.GetLength(0) - 1, 1] : price;
		}

		private static long TimeCost(long seconds)
		{
			long price = 0;
			for (int i = 0; i < UnitTimeBands.GetLength(0); i++)
				while (seconds > UnitTimeBands[i, 2])
				{
					price += UnitTimeBands[i, 1];
					seconds -= UnitTimeBands[i, 0];
				}
			return seconds > 0 ? price + UnitTimeBands[UnitTimeBands.GetLength(0) - 1, 1] : price;
		}

		private static void AddUnits(JsonData units, string subtype, long quantity)
		{
			JsonData unit = Find(units, subtype);
			if (unit == null)
			{
				unit = new JsonData();
				unit["subtype"] = subtype;
				unit["quantity"] = 0L;
				units.Add(unit);
			}
			unit["quantity"] = Long(unit, "quantity") + quantity;
		}

		private static void TakeUnits(JsonData units, string subtype, long quantity)
		{
			JsonData unit = Find(units, subtype);
			if (unit == null || quantity <= 0 || Long(unit, "quantity") < quantity)
				throw new CommandException(Sync, "Not enough " + subtype);
			unit["quantity"] = Long(unit, "quantity") - quantity;
			if (Long(unit, "quantity") == 0)
				Remove(units, unit);
		}

		// ---- the city and its structures

		private class StructureInCity
		{
			public JsonData City;
			public JsonData Structure;
		}

		private static JsonData City(CommandContext c)
		{
			long uid = c.LongParam("city_uid");
			foreach (JsonData city in List(c.Player, "cities"))
				if (Long(city, "uid") == uid)
					return city;
			throw new CommandException(Sync, "No city " + uid);
		}

		private static JsonData Home(CommandContext c)
		{
			foreach (JsonData city in List(c.Player, "cities"))
				if (Str(city, "subtype") == "home")
					return city;
			return null;
		}

		private static StructureInCity Structure(CommandContext c, bool settled = true)
		{
			long uid = c.LongParam("structure_uid");
			foreach (JsonData city in List(c.Player, "cities"))
				foreach (JsonData structure in List(settled ? Settled(c, city) : city, "structures"))
					if (Long(structure, "uid") == uid)
						return new StructureInCity { City = city, Structure = structure };
			throw new CommandException(Sync, "No structure " + uid);
		}

		/// <summary>
		/// The city with its timed work settled: finished builds and upgrades a level up, finished
		/// production queues' units in the city.
		/// </summary>
		private static JsonData Settled(CommandContext c, JsonData city)
		{
			long now = Answer.Now();
			foreach (JsonData structure in List(city, "structures"))
				if (Long(structure, "upgrade_ts") > 0 && Long(structure, "upgrade_ts") <= now)
					FinishUpgrade(structure);
			foreach (JsonData queue in List(city, "production_queues"))
				if (Long(queue, "finish_ts") > 0 && Long(queue, "finish_ts") <= now)
				{
					foreach (JsonData unit in List(queue, "units"))
						AddUnits(List(city, "units"), Str(unit, "subtype"), Long(unit, "quantity"));
					queue["units"] = Array();
					queue["start_ts"] = 0L;
					queue["finish_ts"] = 0L;
				}
			return city;
		}

		private static string SlotOf(CommandContext c, JsonData structure)
		{
			string slot = Str(Field(structure, "slot"), "subtype");
			return slot ?? Str(Field(Mold(c, "structure", Str(structure, "subtype")), "slot"), "subtype");
		}

		private static JsonData StructureAt(CommandContext c, JsonData city, string slot, int position)
		{
			foreach (JsonData structure in List(city, "structures"))
				if (Int(structure, "position") == position && string.Equals(SlotOf(c, structure), slot, StringComparison.OrdinalIgnoreCase))
					return structure;
			return null;
		}

		/// <summary>
		/// The city's allowance of a structure as the client's City counts it: the allowances of its structures'
		/// levels up to their own (the headquarters' levels), the last one applied kept, else the city's own.
		/// </summary>
		private static long Allowance(CommandContext c, JsonData city, string subtype)
		{
			long quantity = -1;
			JsonData molds = Field(Field(c.State.ReadJson("molds.json"), "structure"), "subtypes");
			foreach (JsonData structure in List(city, "structures"))
			{
				JsonData levels = Field(Field(molds, Str(structure, "subtype")), "levels");
				for (int level = 0; levels != null && level <= Int(structure, "level") && level < levels.Count; level++)
				{
					JsonData allowances = Field(levels[level], "structure_allowances");
					for (int i = 0; allowances != null && i < allowances.Count; i++)
						if (Str(allowances[i], "target_subtype") == subtype)
							quantity = Long(allowances[i], "quantity");
				}
			}
			if (quantity >= 0)
				return quantity;
			foreach (JsonData allowance in List(city, "structure_allowances"))
				if (Str(allowance, "target_subtype") == subtype)
					return Long(allowance, "quantity");
			return 0;
		}

		private static int Count(JsonData structures, string subtype)
		{
			int count = 0;
			foreach (JsonData structure in structures)
				if (Str(structure, "subtype") == subtype)
					count++;
			return count;
		}

		private static long NextUid(JsonData player)
		{
			long uid = Long(player, "uid");
			foreach (JsonData city in List(player, "cities"))
			{
				uid = Math.Max(uid, Long(city, "uid"));
				foreach (JsonData structure in List(city, "structures"))
					uid = Math.Max(uid, Long(structure, "uid"));
			}
			return uid + 1;
		}

		/// <summary>
		/// A level's requirements: a structure of at least that level in the city, or a research of the
		/// player at that level (the client's Requirement.CheckRequirementMet).
		/// </summary>
		private static void CheckRequirements(CommandContext c, JsonData city, JsonData level)
		{
			foreach (JsonData requirement in List(level, "requirements"))
			{
				string target = Str(requirement, "target_subtype");
				int needed = Int(requirement, "level");
				bool met = false;
				if (Str(requirement, "subtype") == "research" || Find(List(c.Player, "research"), target) != null)
				{
					JsonData research = Find(List(c.Player, "research"), target);
					met = research != null && Int(research, "level") >= needed;
				}
				if (!met && city != null)
					foreach (JsonData structure in List(city, "structures"))
						met |= Str(structure, "subtype") == target && Int(structure, "level") >= needed;
				if (!met)
					throw new CommandException(Sync, "Requires " + target + " level " + needed);
			}
		}

		private static JsonData Level(JsonData mold, int level)
		{
			JsonData levels = List(mold, "levels");
			if (level < 0 || level >= levels.Count)
				throw new CommandException(Sync, Str(mold, "subtype") + " has no level " + level);
			return levels[level];
		}

		// ---- the player's currencies and items

		/// <summary>
		/// A level's costs, or with premium the premium_cost the client priced it at.
		/// </summary>
		private static void Pay(CommandContext c, JsonData level, bool premium)
		{
			if (!premium)
			{
				PayCosts(c.Player, List(level, "costs"));
				return;
			}
			long price = c.LongParam("premium_cost");
			if (price < 0 || Held(c.Player, PremiumCurrency) < price)
				throw new CommandException(Sync, "Not enough " + PremiumCurrency);
			AddCurrency(c.Player, PremiumCurrency, -price);
		}

		/// <summary>
		/// Every cost is checked before any is taken, so a refused payment takes nothing.
		/// </summary>
		private static void PayCosts(JsonData player, JsonData costs)
		{
			foreach (JsonData cost in costs)
			{
				string target = Str(cost, "target_subtype");
				bool item = Str(cost, "subtype") == "item";
				if ((item ? Quantity(List(player, "items"), target) : Held(player, target)) < Long(cost, "quantity"))
					throw new CommandException(item ? ItemMissing : Sync, "Not enough " + target);
			}
			foreach (JsonData cost in costs)
				if (Str(cost, "subtype") == "item")
					TakeItem(player, Str(cost, "target_subtype"), Int(cost, "quantity"));
				else
					AddCurrency(player, Str(cost, "target_subtype"), -Long(cost, "quantity"));
		}

		private static long Held(JsonData player, string currency)
		{
			return Quantity(List(player, "currencies"), currency);
		}

		private static void AddCurrency(JsonData player, string subtype, long delta)
		{
			JsonData currencies = List(player, "currencies");
			JsonData currency = Find(currencies, subtype);
			if (currency == null)
			{
				currency = new JsonData();
				currency["subtype"] = subtype;
				currency["quantity"] = 0L;
				currencies.Add(currency);
			}
			currency["quantity"] = Long(currency, "quantity") + delta;
		}

		private static void TakeItem(JsonData player, string subtype, int quantity)
		{
			JsonData items = List(player, "items");
			JsonData item = Find(items, subtype);
			if (item == null || quantity <= 0 || Long(item, "quantity") < quantity)
				throw new CommandException(ItemMissing, "Not enough " + subtype);
			item["quantity"] = Long(item, "quantity") - quantity;
			if (Long(item, "quantity") == 0)
				Remove(items, item);
		}

		// ---- the game data: a type's default mold with a subtype's values over it

		private static JsonData Mold(CommandContext c, string type, string subtype)
		{
			JsonData byType = Field(c.State.ReadJson("molds.json"), type);
			JsonData mold = Field(Field(byType, "subtypes"), subtype);
			if (mold == null)
				throw new CommandException(Answer.InvalidRequest, "No " + type + " " + subtype);
			JsonData merged = new JsonData();
			merged.SetJsonType(JsonType.Object);
			foreach (string key in byType.Keys)
				if (key != "subtypes")
					merged[key] = byType[key];
			foreach (string key in mold.Keys)
				merged[key] = mold[key];
			merged["subtype"] = subtype;
			return merged;
		}
	}
}
