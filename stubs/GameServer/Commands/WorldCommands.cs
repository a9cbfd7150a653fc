// Stand-in for the game's server (not the real server): the realm and its world map, marches, teleports
// and region transfers. The realm's state (the realms, the other players and their cities, alliances,
// locations and territory) is read once from realm.json and kept in memory beside the player's state;
// the commands answer from it and change it.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LitJson;

namespace GameServerStandIn.Commands
{
	public class WorldCommands : ICommandModule
	{
		// The client's Error codes (BelsaNex.ClientFramework.Net.Common.Error) that these commands answer.
		private const int BlockedTile = 10102;
		private const int MarchDestination = 10103;
		private const int TargetIsSelf = 10106;
		private const int ItemMissing = 10115;
		private const int CarrierRequired = 10128;
		private const int AllianceRequired = 10129;
		private const int MarchComposition = 10101;

		// Tiles per realm grid (the client's RealmController.RealmGridSize).
		private const int GridSize = 50;

		// March stages and the intents the server tells apart (the client's MarchStage and MarchIntent).
		private const int StageMarching = 1;
		private const int StageReturning = 3;
		private const int IntentAttackScout = 0;
		private const int IntentDelivery = 7;
		private const int IntentBuild = 12;
		private const int IntentRally = 15;
		private const int IntentHunt = 16;

		// The intents that march at a set speed (the client's March.MarchScoutSpeed, MarchDeliverySpeed and
		// MarchRallySpeed; the stand-in's config sets no other).
		private static readonly Dictionary<int, double> SetSpeeds = new Dictionary<int, double>
		{
			{ IntentAttackScout, 40 }, { IntentDelivery, 4 }, { IntentRally, 3 }
		};

		// The march speed boosts (UseMarchItemTask): the share of the march's time left that each takes off.
		private static readonly Dictionary<string, double> SpeedBoosts = new Dictionary<string, double>
		{
			{ "march_25_percent_boost", 0.25 }, { "march_50_percent_boost", 0.5 }
		};

		private static readonly ConditionalWeakTable<ServerState, Realms> realmsByState = new ConditionalWeakTable<ServerState, Realms>();

		public void Register(CommandTable table)
		{
			table.Add("/realm/get", GetRealm);
			table.Add("/realm/list", ListRealms);
			table.Add("/realm/grid", GetGrid);
			table.Add("/realm/securables", GetSecurables);
			table.Add("/realm/titles", GetTitles);
			table.Add("/realm/toplist", GetToplist);
			table.Add("/realm/event", GetEventData);
			table.Add("/realm/nuke", LaunchNuke);
			table.Add("/realm/scan", ScanLocations);
			table.Add("/city/march", StartMarch);
			table.Add("/march/recall", RecallMarch);
			table.Add("/march/stop", RecallMarch);
			table.Add("/march/item", UseMarchItem);
			table.AddItem("/city/item", "city_teleport", UseCityItem);
			table.AddItem("/city/item", "city_relocate", UseCityItem);
		}

		/// <summary>
		/// The realm state of a server, read from realm.json on first use.
		/// </summary>
		private class Realms
		{
			public readonly List<JsonData> realms = new List<JsonData>();
			public readonly List<JsonData> alliances = new List<JsonData>();
			public readonly List<JsonData> players = new List<JsonData>();
			public readonly List<JsonData> locations = new List<JsonData>();
			public readonly List<JsonData> territory = new List<JsonData>();

			public Realms(JsonData data)
			{
				if (data == null)
					return;
				Fill(realms, data, "realms");
				Fill(alliances, data, "alliances");
				Fill(players, data, "players");
				Fill(locations, data, "locations");
				Fill(territory, data, "territory");
				foreach (JsonData player in players)
				{
					JsonData alliance = alliances.Find(a => player.Keys.Contains("alliance") && Long(a, "uid") == Long(player, "alliance"));
					if (alliance == null)
						continue;
					JsonData summary = new JsonData();
					foreach (string key in new[] { "type", "uid", "realm", "name", "tag" })
						summary[key] = alliance[key];
					player["_alliance"] = summary;
				}
			}

			private static void Fill(List<JsonData> list, JsonData data, string key)
			{
				if (!data.Keys.Contains(key))
					return;
				JsonData array = data[key];
				for (int i = 0; i < array.Count; i++)
					list.Add(array[i]);
			}
		}

		private static Realms GetRealms(CommandContext context)
		{
			return realmsByState.GetValue(context.State, state => new Realms(state.ReadJson("realm.json")));
		}

		private static JsonData FindRealm(CommandContext context, long realmUid)
		{
			foreach (JsonData realm in GetRealms(context).realms)
				if (Long(realm, "uid") == realmUid)
					return realm;
			throw new CommandException(Answer.InvalidRequest, "Unknown realm: " + realmUid);
		}

		private static JsonData GetRealm(CommandContext context)
		{
			return FindRealm(context, context.LongParam("realm_uid"));
		}

		private static JsonData ListRealms(CommandContext context)
		{
			return ToArray(GetRealms(context).realms);
		}

		/// <summary>
		/// One grid of a realm: the other players that have a city there, the locations there and the tiles an
		/// alliance holds there.
		/// </summary>
		private static JsonData GetGrid(CommandContext context)
		{
			long realmUid = context.LongParam("realm_uid");
			FindRealm(context, realmUid);
			int minX = (int)context.LongParam("x") * GridSize;
			int minY = (int)context.LongParam("y") * GridSize;
			Realms world = GetRealms(context);

			List<JsonData> players = new List<JsonData>();
			foreach (JsonData player in world.players)
			{
				if (Long(player, "realm") != realmUid || !player.Keys.Contains("cities"))
					continue;
				JsonData cities = player["cities"];
				for (int i = 0; i < cities.Count; i++)
				{
					if (InGrid(cities[i], minX, minY))
					{
						players.Add(player);
						break;
					}
				}
			}

			JsonData result = new JsonData();
			result["players"] = ToArray(players);
			result["locations"] = ToArray(world.locations.FindAll(l => Long(l, "realm") == realmUid && InGrid(l, minX, minY)));
			result["territory"] = ToArray(world.territory.FindAll(t => Long(t, "realm") == realmUid && InGrid(t, minX, minY)));
			return result;
		}

		private static JsonData GetSecurables(CommandContext context)
		{
			long realmUid = context.LongParam("realm_uid");
			FindRealm(context, realmUid);
			return ToArray(GetRealms(context).locations.FindAll(l => Long(l, "realm") == realmUid && IsSecurable(l)));
		}

		private static bool IsSecurable(JsonData location)
		{
			string subtype = (string)location["subtype"];
			return subtype == "missile_silo" || subtype == "mothership";
		}

		/// <summary>
		/// The players of a realm that hold a title, the player among them.
		/// </summary>
		private static JsonData GetTitles(CommandContext context)
		{
			long realmUid = context.LongParam("realm_uid");
			FindRealm(context, realmUid);
			List<JsonData> titled = AllPlayers(context).FindAll(p => Long(p, "realm") == realmUid && p.Keys.Contains("title") && p["title"] != null);
			return ToArray(titled);
		}

		/// <summary>
		/// A ranking of a realm, highest first, and the place of the player (or of the player's alliance) in it;
		/// 0 when not ranked. The alliance rankings (0 power, 12 territory) rank alliances; ranking n of players
		/// reads "power" (n = 1) or "toplist(n+1)_cached_value".
		/// </summary>
		private static JsonData GetToplist(CommandContext context)
		{
			long realmUid = context.LongParam("realm_uid");
			FindRealm(context, realmUid);
			int type = (int)context.LongParam("type");
			bool alliances = type == 0 || type == 12;
			string key = type == 0 || type == 1 ? "power" : type == 12 ? "territory" : "toplist" + (type + 1) + "_cached_value";

			List<JsonData> ranked = alliances
				? GetRealms(context).alliances.FindAll(a => Long(a, "realm") == realmUid)
				: AllPlayers(context).FindAll(p => Long(p, "realm") == realmUid);
			ranked.Sort((a, b) => Long(b, key).CompareTo(Long(a, key)));

			long own = alliances ? Long(context.Player, "alliance") : Long(context.Player, "uid");
			JsonData result = new JsonData();
			result["position"] = ranked.FindIndex(e => Long(e, "uid") == own) + 1;
			result["results"] = ToArray(ranked);
			return result;
		}

		/// <summary>
		/// The data of one realm change: a location, or the player with the city or march.
		/// </summary>
		private static JsonData GetEventData(CommandContext context)
		{
			FindRealm(context, context.LongParam("realm_uid"));
			if (context.Params.Has("location_uid"))
			{
				long uid = context.LongParam("location_uid");
				JsonData location = GetRealms(context).locations.Find(l => Long(l, "uid") == uid);
				if (location == null)
					throw new CommandException(Answer.InvalidRequest, "Unknown location: " + uid);
				return location;
			}
			if (context.Params.Has("city_uid"))
			{
				long uid = context.LongParam("city_uid");
				JsonData owner = AllPlayers(context).Find(p => FindCity(p, uid) != null);
				if (owner == null)
					throw new CommandException(Answer.InvalidRequest, "Unknown city: " + uid);
				return owner;
			}
			long playerUid = context.LongParam("player_uid");
			JsonData player = AllPlayers(context).Find(p => Long(p, "uid") == playerUid);
			if (player == null)
				throw new CommandException(Answer.InvalidRequest, "Unknown player: " + playerUid);
			return player;
		}

		/// <summary>
		/// The locations of the player's realm whose subtype is one of the listed ones, nearest to the player's
		/// home first.
		/// </summary>
		private static JsonData ScanLocations(CommandContext context)
		{
			List<string> subtypes = new List<string>(context.Param("location_subtypes").Split(','));
			long realmUid = Long(context.Player, "realm");
			JsonData home = Array(context.Player, "cities").Count > 0 ? Array(context.Player, "cities")[0] : null;
			List<JsonData> found = GetRealms(context).locations.FindAll(l => Long(l, "realm") == realmUid && subtypes.Contains((string)l["subtype"]));
			found.Sort((a, b) => Distance(home, a).CompareTo(Distance(home, b)));
			return ToArray(found);
		}

		private static long Distance(JsonData from, JsonData to)
		{
			long dx = Long(to, "x") - Long(from, "x");
			long dy = Long(to, "y") - Long(from, "y");
			return dx * dx + dy * dy;
		}

		/// <summary>
		/// A missile silo that the player's alliance leads, with a nuke left and off its cooldown, fires at a
		/// tile: it has one nuke less and its cooldown starts.
		/// </summary>
		private static JsonData LaunchNuke(CommandContext context)
		{
			long uid = context.LongParam("location_uid");
			JsonData silo = GetRealms(context).locations.Find(l => Long(l, "uid") == uid && (string)l["subtype"] == "missile_silo");
			if (silo == null)
				throw new CommandException(Answer.InvalidRequest, "Not a missile silo: " + uid);
			context.LongParam("x");
			context.LongParam("y");
			long alliance = Long(context.Player, "alliance");
			if (alliance <= 0 || LeadingAlliance(silo) != alliance)
				throw new CommandException(AllianceRequired, "The silo is not held by the player's alliance");
			long now = Answer.Now();
			if (Long(silo, "activates") <= 0 || Long(silo, "last_active_ts") + Long(silo, "activate_cooldown") > now)
				throw new CommandException(Answer.InvalidRequest, "The silo cannot launch now");
			silo["activates"] = Long(silo, "activates") - 1;
			silo["last_active_ts"] = now;
			return silo;
		}

		private static long LeadingAlliance(JsonData location)
		{
			long leader = -1;
			long points = -1;
			if (location.Keys.Contains("alliance_control"))
			{
				JsonData control = location["alliance_control"];
				for (int i = 0; i < control.Count; i++)
				{
					if (Long(control[i], "points") > points)
					{
						points = Long(control[i], "points");
						leader = Long(control[i], "alliance");
					}
				}
			}
			return leader;
		}

		/// <summary>
		/// A march leaves one of the player's cities with units taken from it, on a carrier of the player's
		/// that no other march uses, to a tile of the map; it gets the player's next march id.
		/// </summary>
		private static JsonData StartMarch(CommandContext context)
		{
			JsonData player = context.Player;
			JsonData city = FindCity(player, context.LongParam("city_uid"));
			if (city == null)
				throw new CommandException(Answer.InvalidRequest, "Not the player's city");
			int x = (int)context.LongParam("x");
			int y = (int)context.LongParam("y");
			int intent = (int)context.LongParam("intent");
			JsonData realm = FindRealm(context, Long(player, "realm"));
			if (x < 0 || y < 0 || x >= Long(realm, "size") || y >= Long(realm, "size"))
				throw new CommandException(BlockedTile, "Off the map");
			if (x == Long(city, "x") && y == Long(city, "y"))
				throw new CommandException(TargetIsSelf, "The march would not leave its city");
			if (intent == IntentBuild && FindAt(context, Long(player, "realm"), x, y) != null)
				throw new CommandException(MarchDestination, "The tile is taken");

			JsonData marches = Array(player, "marches");
			long carrierId = -1;
			if (context.Params.Has("carrier_id"))
			{
				carrierId = context.LongParam("carrier_id");
				if (!HasCarrier(player, carrierId))
					throw new CommandException(CarrierRequired, "No such carrier");
				for (int i = 0; i < marches.Count; i++)
					if (Long(marches[i], "carrier_id") == carrierId)
						throw new CommandException(CarrierRequired, "The carrier is in use");
			}

			List<string> unitSubtypes = context.Params.GetAll("unit_subtypes[]");
			List<string> unitQuantities = context.Params.GetAll("unit_quantities[]");
			List<string> currencySubtypes = context.Params.GetAll("currency_subtypes[]");
			List<string> currencyQuantities = context.Params.GetAll("currency_quantities[]");
			if (unitSubtypes.Count != unitQuantities.Count || currencySubtypes.Count != currencyQuantities.Count)
				throw new CommandException(Answer.InvalidRequest, "Unpaired lists");
			long heroUid = context.Params.Has("hero_uid") ? context.LongParam("hero_uid") : -1;
			if (intent == IntentHunt && (unitSubtypes.Count > 0 || !HasHero(city, heroUid, Long(player, "uid"))))
				throw new CommandException(MarchComposition, "A hunt takes the player's hero alone");
			if (unitSubtypes.Count == 0 && intent != IntentAttackScout && intent != IntentDelivery && intent != IntentHunt)
				throw new CommandException(MarchComposition, "No units");
			JsonData units = Array(city, "units");
			for (int i = 0; i < unitSubtypes.Count; i++)
				if (Quantity(units, unitSubtypes[i]) < long.Parse(unitQuantities[i]))
					throw new CommandException(MarchComposition, "Not enough " + unitSubtypes[i]);
			JsonData currencies = Array(player, "currencies");
			for (int i = 0; i < currencySubtypes.Count; i++)
				if (Quantity(currencies, currencySubtypes[i]) < long.Parse(currencyQuantities[i]))
					throw new CommandException(Answer.InvalidRequest, "Not enough " + currencySubtypes[i]);
			string itemSubtype = context.Params.Get("item_subtype");
			if (itemSubtype != null)
				TakeItem(player, itemSubtype);

			JsonData march = new JsonData();
			march["type"] = "march";
			march["subtype"] = "march";
			march["id"] = Long(player, "last_march_id") + 1;
			player["last_march_id"] = Long(march, "id");
			march["intent"] = intent;
			march["stage"] = StageMarching;
			march["start_x"] = Long(city, "x");
			march["start_y"] = Long(city, "y");
			march["x"] = x;
			march["y"] = y;
			march["city_uid"] = Long(city, "uid");
			march["stage_start_ts"] = Answer.Now();
			march["stage_complete_ts"] = Answer.Now() + MarchSeconds(context, city, intent, x, y, unitSubtypes, heroUid);
			if (carrierId > 0)
				march["carrier_id"] = carrierId;
			if (intent == IntentHunt)
				march["hero_uid"] = heroUid;
			march["units"] = Move(units, unitSubtypes, unitQuantities);
			march["currencies"] = Move(currencies, currencySubtypes, currencyQuantities);
			marches.Add(march);
			return march;
		}

		/// <summary>
		/// A march's seconds to its tile as the client counts them (March.CalculateMarchDuration): the distance
		/// over 0.4 of its speed, in minutes, rounded up. The speed is the intent's set speed, else the slowest of
		/// its units' and its hero's speeds in the game data (the stand-in counts no speed modifier of the
		/// player's: its game data gives none that changes a speed).
		/// </summary>
		private static long MarchSeconds(CommandContext context, JsonData city, int intent, int x, int y, List<string> unitSubtypes, long heroUid)
		{
			double speed;
			if (!SetSpeeds.TryGetValue(intent, out speed))
			{
				JsonData molds = context.State.ReadJson("molds.json");
				speed = double.MaxValue;
				foreach (string subtype in unitSubtypes)
					speed = Math.Min(speed, Speed(molds["unit"]["subtypes"][subtype]));
				JsonData hero = FindHero(city, heroUid);
				if (hero != null)
				{
					JsonData levels = molds["hero"]["subtypes"][(string)hero["subtype"]]["levels"];
					speed = Math.Min(speed, Speed(levels[HeroCommands.HeroLevel(context, hero)]));
				}
			}
			if (speed <= 0 || speed == double.MaxValue)
				return 0;
			float dx = x - Long(city, "x");
			float dy = y - Long(city, "y");
			float distance = (float)Math.Sqrt(dx * dx + dy * dy);
			return (long)Math.Ceiling(distance / (speed * 0.4) * 60);
		}

		/// <summary>
		/// The "speed" of a unit's or a hero level's attributes; 0 without one.
		/// </summary>
		private static double Speed(JsonData mold)
		{
			if (mold.Keys.Contains("attributes"))
				foreach (JsonData attribute in mold["attributes"])
					if ((string)attribute["subtype"] == "speed")
						return Long(attribute, "value");
			return 0;
		}

		/// <summary>
		/// A march of the player's heads home (recall, or stop at its destination); the march recall item is
		/// spent for a march that has no free recall.
		/// </summary>
		private static JsonData RecallMarch(CommandContext context)
		{
			JsonData march = FindMarch(context.Player, context.LongParam("march_id"));
			if (Long(march, "stage") == StageReturning)
				throw new CommandException(Answer.InvalidRequest, "The march is already returning");
			Return(march);
			return march;
		}

		/// <summary>
		/// The march turns home; the way back takes as long as it has travelled, the whole way once it has
		/// arrived (the client's March.RecallByPlayer).
		/// </summary>
		private static void Return(JsonData march)
		{
			long now = Answer.Now();
			long start = Long(march, "stage_start_ts");
			long duration = Math.Max(Long(march, "stage_complete_ts") - start, 0);
			long travelled = Math.Min(Math.Max(now - start, 0), duration);
			march["stage"] = StageReturning;
			march["stage_start_ts"] = now - (duration - travelled);
			march["stage_complete_ts"] = now + travelled;
		}

		/// <summary>
		/// An item used on a march: the recall turns it home; a speed boost brings its arrival forward by its
		/// share of the time left, answered as data.march with the march's times (UseMarchItemTask reads them).
		/// </summary>
		private static JsonData UseMarchItem(CommandContext context)
		{
			JsonData march = FindMarch(context.Player, context.LongParam("march_id"));
			string itemSubtype = context.Param("item_subtype");
			TakeItem(context.Player, itemSubtype);
			double boost;
			if (itemSubtype == "march_recall")
			{
				Return(march);
			}
			else if (SpeedBoosts.TryGetValue(itemSubtype, out boost))
			{
				long left = Math.Max(Long(march, "stage_complete_ts") - Answer.Now(), 0);
				march["stage_complete_ts"] = Long(march, "stage_complete_ts") - (long)(left * boost);
				context.Data["march"] = march;
			}
			return march;
		}

		/// <summary>
		/// The items used on a city: a teleport moves it to a free tile of its realm, a random teleport to a
		/// free tile the server picks (answered as data.x, data.y), a relocation to a tile of another realm
		/// (the player's outposts demolished).
		/// </summary>
		private static JsonData UseCityItem(CommandContext context)
		{
			JsonData player = context.Player;
			JsonData city = FindCity(player, context.LongParam("city_uid"));
			if (city == null)
				throw new CommandException(Answer.InvalidRequest, "Not the player's city");
			string itemSubtype = context.Param("item_subtype");
			long realmUid = Long(player, "realm");
			int x, y;
			if (itemSubtype.StartsWith("city_relocate", StringComparison.Ordinal))
			{
				realmUid = context.LongParam("realm_uid");
				if (realmUid == Long(player, "realm"))
					throw new CommandException(Answer.InvalidRequest, "Already in the realm");
				x = (int)context.LongParam("x");
				y = (int)context.LongParam("y");
			}
			else if (context.Params.Has("x"))
			{
				x = (int)context.LongParam("x");
				y = (int)context.LongParam("y");
			}
			else
			{
				FindFreeTile(context, realmUid, (int)Long(city, "x"), (int)Long(city, "y"), out x, out y);
				context.Data["x"] = x;
				context.Data["y"] = y;
			}

			JsonData realm = FindRealm(context, realmUid);
			if (x < 0 || y < 0 || x >= Long(realm, "size") || y >= Long(realm, "size"))
				throw new CommandException(BlockedTile, "Off the map");
			if (FindAt(context, realmUid, x, y) != null)
				throw new CommandException(BlockedTile, "The tile is taken");
			TakeItem(player, itemSubtype);
			if (realmUid != Long(player, "realm"))
				DemolishOutposts(player);
			city["x"] = x;
			city["y"] = y;
			player["realm"] = realmUid;
			return city;
		}

		/// <summary>
		/// A move to another realm demolishes the player's outposts, each replaced by a mobile outpost vehicle, as the
		/// client's PlayerController.RelocateCity does.
		/// </summary>
		private static void DemolishOutposts(JsonData player)
		{
			JsonData cities = Array(player, "cities");
			JsonData kept = ToArray(new List<JsonData>());
			for (int i = 0; i < cities.Count; i++)
			{
				if ((string)cities[i]["subtype"] == "outpost")
					HeroCommands.AddItem(player, "mobile_outpost_vehicle", 1, 0);
				else
					kept.Add(cities[i]);
			}
			player["cities"] = kept;
		}

		private static void FindFreeTile(CommandContext context, long realmUid, int fromX, int fromY, out int x, out int y)
		{
			long size = Long(FindRealm(context, realmUid), "size");
			for (int distance = 2; distance < size; distance++)
			{
				for (int dx = -distance; dx <= distance; dx++)
				{
					x = fromX + dx;
					y = fromY + distance;
					if (x >= 0 && y >= 0 && x < size && y < size && FindAt(context, realmUid, x, y) == null)
						return;
				}
			}
			throw new CommandException(BlockedTile, "No free tile");
		}

		/// <summary>
		/// What stands on a tile of a realm: a city of any player or a location; null when it is free.
		/// </summary>
		private static JsonData FindAt(CommandContext context, long realmUid, int x, int y)
		{
			foreach (JsonData player in AllPlayers(context))
			{
				if (Long(player, "realm") != realmUid || !player.Keys.Contains("cities"))
					continue;
				JsonData cities = player["cities"];
				for (int i = 0; i < cities.Count; i++)
					if (Long(cities[i], "x") == x && Long(cities[i], "y") == y)
						return cities[i];
			}
			return GetRealms(context).locations.Find(l => Long(l, "realm") == realmUid && Long(l, "x") == x && Long(l, "y") == y);
		}

		private static List<JsonData> AllPlayers(CommandContext context)
		{
			List<JsonData> players = new List<JsonData>(GetRealms(context).players);
			players.Add(context.Player);
			return players;
		}

		private static JsonData FindCity(JsonData player, long cityUid)
		{
			JsonData cities = Array(player, "cities");
			for (int i = 0; i < cities.Count; i++)
				if (Long(cities[i], "uid") == cityUid)
					return cities[i];
			return null;
		}

		private static bool HasHero(JsonData city, long heroUid, long ownerUid)
		{
			JsonData hero = FindHero(city, heroUid);
			return hero != null && Long(hero, "owner") == ownerUid;
		}

		/// <summary>
		/// A hero held in a structure of the city, or null.
		/// </summary>
		private static JsonData FindHero(JsonData city, long heroUid)
		{
			JsonData structures = Array(city, "structures");
			for (int i = 0; i < structures.Count; i++)
			{
				if (!structures[i].Keys.Contains("heroes") || structures[i]["heroes"] == null)
					continue;
				JsonData heroes = structures[i]["heroes"];
				for (int j = 0; j < heroes.Count; j++)
					if (Long(heroes[j], "uid") == heroUid)
						return heroes[j];
			}
			return null;
		}

		private static JsonData FindMarch(JsonData player, long marchId)
		{
			JsonData marches = Array(player, "marches");
			for (int i = 0; i < marches.Count; i++)
				if (Long(marches[i], "id") == marchId)
					return marches[i];
			throw new CommandException(Answer.InvalidRequest, "Unknown march: " + marchId);
		}

		private static bool HasCarrier(JsonData player, long carrierId)
		{
			JsonData carriers = Array(player, "march_carriers");
			for (int i = 0; i < carriers.Count; i++)
				if (Long(carriers[i], "id") == carrierId)
					return true;
			return false;
		}

		private static void TakeItem(JsonData player, string itemSubtype)
		{
			JsonData items = Array(player, "items");
			for (int i = 0; i < items.Count; i++)
			{
				if ((string)items[i]["subtype"] == itemSubtype && Long(items[i], "quantity") > 0)
				{
					items[i]["quantity"] = Long(items[i], "quantity") - 1;
					return;
				}
			}
			throw new CommandException(ItemMissing, "No " + itemSubtype);
		}

		/// <summary>
		/// Takes the listed quantities out of a list of {subtype, quantity} and gives them as a new list.
		/// </summary>
		private static JsonData Move(JsonData from, List<string> subtypes, List<string> quantities)
		{
			JsonData moved = new JsonData();
			moved.SetJsonType(JsonType.Array);
			for (int i = 0; i < subtypes.Count; i++)
			{
				long quantity = long.Parse(quantities[i]);
				for (int j = 0; j < from.Count; j++)
				{
					if ((string)from[j]["subtype"] == subtypes[i])
					{
						from[j]["quantity"] = Long(from[j], "quantity") - quantity;
						break;
					}
				}
				JsonData entry = new JsonData();
				entry["subtype"] = subtypes[i];
				entry["quantity"] = quantity;
				moved.Add(entry);
			}
			return moved;
		}

		private static long Quantity(JsonData list, string subtype)
		{
			for (int i = 0; i < list.Count; i++)
				if ((string)list[i]["subtype"] == subtype)
					return Long(list[i], "quantity");
			return 0;
		}

		private static bool InGrid(JsonData entry, int minX, int minY)
		{
			long x = Long(entry, "x");
			long y = Long(entry, "y");
			return x >= minX && y >= minY && x < minX + GridSize && y < minY + GridSize;
		}

		private static JsonData Array(JsonData owner, string key)
		{
			if (!owner.Keys.Contains(key) || owner[key] == null)
			{
				JsonData array = new JsonData();
				array.SetJsonType(JsonType.Array);
				owner[key] = array;
			}
			return owner[key];
		}

		private static JsonData ToArray(List<JsonData> list)
		{
			JsonData array = new JsonData();
			array.SetJsonType(JsonType.Array);
			foreach (JsonData entry in list)
				array.Add(entry);
			return array;
		}

		private static long Long(JsonData data, string key)
		{
			if (data == null || !data.IsObject || !data.Keys.Contains(key) || data[key] == null)
				return 0;
			JsonData value = data[key];
			if (value.IsInt)
				return (int)value;
			if (value.IsLong)
				return (long)value;
			if (value.IsDouble)
				return (long)(double)value;
			long parsed;
			return value.IsString && long.TryParse((string)value, out parsed) ? parsed : 0;
		}
	}
}
