// Stand-in for the game's server (not the real server): the commands of missions, objectives, challenges,
// the daily and periodic rewards, the drone, the carriers and the friends (the shard reactor). Each checks the
// request against the player's state and the game data (molds.json), changes the state as the client's task
// does, and answers in the form the task reads. The challenges run on the server's own schedule
// (challenges.json: times in seconds from the moment the server first reads the player).
using System;
using System.Collections.Generic;
using LitJson;
using static GameServerStandIn.JsonFields;

namespace GameServerStandIn.Commands
{
	public class MissionsCommands : ICommandModule
	{
		// The client's Error codes (BelsaNex.ClientFramework.Net.Common.Error) these commands answer.
		private const int Sync = 10051;
		private const int ItemMissing = 10115;
		private const string PremiumCurrency = "currency1";
		private const string CarrierChangeItem = "carrier_change";
		// The time between two periodic rewards.
		private const long PeriodSeconds = 3600;
		// The client's CostUtils.CurrencyBandsRegular / CurrencyBandsRare: band size and premium price.
		private static readonly long[,] CurrencyBandsRegular = { { 6000000, 6600 }, { 2000000, 2400 }, { 500000, 800 }, { 150000, 320 }, { 30000, 80 } };
		private static readonly long[,] CurrencyBandsRare = { { 600000, 6600 }, { 200000, 2400 }, { 50000, 800 }, { 15000, 320 }, { 3000, 80 } };

		public void Register(CommandTable table)
		{
			table.Add("/mission/start", StartMission);
			table.Add("/mission/instant", InstantMission);
			table.Add("/mission/collect", CollectMission);
			table.Add("/mission/dismiss", DismissMission);
			table.Add("/player/levelup_objective", LevelUpObjective);
			table.Add("/challenge/toplist", ChallengeToplist);
			table.Add("/challenge/collect_position", CollectChallengePosition);
			table.Add("/challenge/collect_tiers", CollectChallengeTiers);
			table.Add("/player/collect_period", CollectPeriodReward);
			table.Add("/player/collect_daily", CollectDailyReward);
			table.Add("/player/collect_daily_bonus", CollectDailyBonus);
			table.Add("/structure/drone_start", StartDrone);
			table.Add("/structure/drone_collect", CollectDrone);
			table.AddItem("/carrier/item", CarrierChangeItem, ChangeCarrier);
			table.Add("/carrier/upgrade", c => UpgradeCarrier(c, false));
			table.Add("/carrier/instant_upgrade", c => UpgradeCarrier(c, true));
			table.Add("/player/friends_poll", PollFriends);
			table.Add("/player/friend_collect", CollectFriend);
			table.OnPlayerRead(PrepareChallenges);
		}

		// ---- missions (the client names a mission by its place in the player's list)

		private static JsonData StartMission(CommandContext c)
		{
			JsonData mission = Mission(c);
			if (Long(mission, "complete_ts") > 0)
				throw new CommandException(Sync, "Mission already started");
			mission["complete_ts"] = Answer.Now() + Long(MissionMold(c, mission), "duration");
			return null;
		}

		/// <summary>
		/// A mission finished at once: its reward is granted and it leaves the list.
		/// </summary>
		private static JsonData InstantMission(CommandContext c)
		{
			JsonData mission = Mission(c);
			Grant(c.Player, Field(MissionMold(c, mission), "reward"));
			Remove(List(c.Player, "missions"), mission);
			return null;
		}

		private static JsonData CollectMission(CommandContext c)
		{
			JsonData mission = Mission(c);
			long completeTime = Long(mission, "complete_ts");
			if (completeTime <= 0 || completeTime > Answer.Now())
				throw new CommandException(Sync, "Mission not complete");
			Grant(c.Player, Field(MissionMold(c, mission), "reward"));
			Remove(List(c.Player, "missions"), mission);
			return null;
		}

		/// <summary>
		/// Only a video mission (duration 0) may be dismissed.
		/// </summary>
		private static JsonData DismissMission(CommandContext c)
		{
			JsonData mission = Mission(c);
			if (Long(MissionMold(c, mission), "duration") != 0)
				throw new CommandException(Sync, "Only video missions can be dismissed");
			Remove(List(c.Player, "missions"), mission);
			return null;
		}

		private static JsonData Mission(CommandContext c)
		{
			JsonData missions = List(c.Player, "missions");
			long index = c.LongParam("mission_id");
			if (index < 0 || index >= missions.Count)
				throw new CommandException(Sync, "No mission " + index);
			return missions[(int)index];
		}

		private static JsonData MissionMold(CommandContext c, JsonData mission)
		{
			return Over(Mold(c, "mission", Str(mission, "subtype")), mission);
		}

		// ---- objectives

		/// <summary>
		/// The objective's next level, once its requirements are met: the level's reward is granted.
		/// </summary>
		private static JsonData LevelUpObjective(CommandContext c)
		{
			string subtype = c.Param("objective_subtype");
			JsonData levels = List(Mold(c, "objective", subtype), "levels");
			JsonData objectives = List(c.Player, "objectives");
			JsonData objective = Find(objectives, subtype);
			int next = (objective == null ? 0 : Int(objective, "level")) + 1;
			if (next >= levels.Count)
				throw new CommandException(Sync, subtype + " has no level " + next);
			CheckRequirements(c, levels[next]);
			if (objective == null)
			{
				objective = new JsonData();
				objective["subtype"] = subtype;
				objectives.Add(objective);
			}
			objective["level"] = next;
			Grant(c.Player, Field(levels[next], "reward"));
			return null;
		}

		/// <summary>
		/// The client's Requirement.CheckRequirementMet: a structure of the home city at a level, a research,
		/// a counter's quantity or an objective's level.
		/// </summary>
		private static void CheckRequirements(CommandContext c, JsonData level)
		{
			JsonData home = List(c.Player, "cities").Count > 0 ? List(c.Player, "cities")[0] : null;
			foreach (JsonData requirement in List(level, "requirements"))
			{
				string kind = Str(requirement, "subtype");
				string target = Str(requirement, "target_subtype");
				bool met = false;
				if (kind == "structure")
				{
					int count = 0;
					foreach (JsonData structure in List(home, "structures"))
						if (Str(structure, "subtype") == target && Int(structure, "level") >= Int(requirement, "level"))
							count++;
					met = count >= Math.Max(Long(requirement, "quantity"), 1);
				}
				else if (kind == "research" || kind == "objective")
				{
					JsonData held = Find(List(c.Player, kind == "research" ? "research" : "objectives"), target);
					met = held != null && Int(held, "level") >= Int(requirement, "level");
				}
				else if (kind == "counter")
					met = Quantity(List(c.Player, "counters"), target) >= Long(requirement, "quantity");
				if (!met)
					throw new CommandException(Sync, "Requirement not met: " + kind + " " + target);
			}
		}

		// ---- challenges

		/// <summary>
		/// Writes the player's challenges and contributions from the schedule: each challenge is past,
		/// active or future by its times from now; a past one's positions are its final standings.
		/// </summary>
		public static void PrepareChallenges(ServerState state, JsonData player)
		{
			JsonData schedule = state.ReadJson("challenges.json");
			if (schedule == null)
				return;
			long now = Answer.Now();
			JsonData past = Array(), active = Array(), future = Array(), contributions = Array();
			foreach (JsonData entry in List(schedule, "challenges"))
			{
				JsonData challenge = new JsonData();
				challenge["subtype"] = Str(entry, "subtype");
				challenge["uid"] = Long(entry, "uid");
				challenge["name"] = Str(entry, "subtype");
				challenge["realm"] = Long(player, "realm");
				challenge["start_ts"] = now + Long(entry, "start");
				challenge["end_ts"] = now + Long(entry, "end");
				challenge["processed"] = Bool(entry, "processed");
				(Long(entry, "end") <= 0 ? past : Long(entry, "start") <= 0 ? active : future).Add(challenge);

				JsonData own = Standings(schedule, Long(entry, "uid")).Find(s => Long(s, "owner") == Long(player, "uid"));
				if (own == null)
					continue;
				JsonData contribution = new JsonData();
				contribution["challenge"] = Long(entry, "uid");
				contribution["owner"] = Long(player, "uid");
				contribution["points"] = Long(own, "points");
				contribution["position_points"] = Long(own, "points");
				contribution["core_level"] = Long(own, "core_level");
				contribution["end_ts"] = now + Long(entry, "end");
				contribution["position"] = Long(entry, "end") <= 0 && Bool(entry, "processed") ? Position(schedule, Long(entry, "uid"), Long(player, "uid")) : 0;
				contribution["position_ts"] = now + Math.Max(Long(entry, "end"), 0);
				contribution["claimed_position"] = Bool(own, "claimed_position");
				contribution["claimed_tier"] = Field(own, "claimed_tier") != null ? Long(own, "claimed_tier") : -1;
				contributions.Add(contribution);
			}
			JsonData challenges = new JsonData();
			challenges["past"] = past;
			challenges["active"] = active;
			challenges["future"] = future;
			player["_challenges"] = challenges;
			player["challenge_contrib"] = contributions;
		}

		/// <summary>
		/// The players of the challenge's realm by their points in it, highest first, and the player's place.
		/// </summary>
		private static JsonData ChallengeToplist(CommandContext c)
		{
			long uid = c.LongParam("challenge_uid");
			Challenge(c, uid);
			JsonData schedule = c.State.ReadJson("challenges.json");
			List<JsonData> standings = Standings(schedule, uid);
			JsonData realmPlayers = Field(c.State.ReadJson("realm.json"), "players");
			JsonData results = Array();
			foreach (JsonData standing in standings)
			{
				JsonData entry = new JsonData();
				long owner = Long(standing, "owner");
				JsonData known = owner == Long(c.Player, "uid") ? c.Player : FindUid(realmPlayers, owner);
				entry["type"] = "player";
				entry["uid"] = owner;
				entry["name"] = Str(known, "name") ?? ("Player " + owner);
				if (Str(known, "_alliance_tag") != null)
					entry["_alliance_tag"] = Str(known, "_alliance_tag");
				entry["_points"] = Long(owner == Long(c.Player, "uid") ? Find(List(c.Player, "challenge_contrib"), uid, "challenge") : standing, "points");
				results.Add(entry);
			}
			c.Data["position"] = Position(schedule, uid, Long(c.Player, "uid"));
			c.Data["results"] = results;
			return null;
		}

		/// <summary>
		/// The reward of the player's final position (1 to 100) in an ended challenge, once.
		/// </summary>
		private static JsonData CollectChallengePosition(CommandContext c)
		{
			JsonData challenge = Challenge(c, c.LongParam("challenge_uid"));
			JsonData contribution = Contribution(c, challenge);
			long position = Long(contribution, "position");
			if (Bool(contribution, "claimed_position") || position < 1 || position > 100)
				throw new CommandException(Sync, "No position reward to collect");
			foreach (JsonData bonus in List(challenge, "position_bonuses"))
				if (position >= Long(bonus, "min_position") && position <= Long(bonus, "max_position"))
					Grant(c.Player, Field(bonus, "reward"));
			contribution["claimed_position"] = true;
			return null;
		}

		/// <summary>
		/// The rewards of every tier the player's points reached and has not collected yet.
		/// </summary>
		private static JsonData CollectChallengeTiers(CommandContext c)
		{
			JsonData challenge = Challenge(c, c.LongParam("challenge_uid"));
			JsonData contribution = Contribution(c, challenge);
			JsonData tiers = null;
			foreach (JsonData bracket in List(challenge, "brackets"))
				if (Long(contribution, "core_level") >= Long(bracket, "min_core_level") && Long(contribution, "core_level") <= Long(bracket, "max_core_level"))
					tiers = List(bracket, "tiers");
			long claimed = Long(contribution, "claimed_tier");
			long reached = claimed;
			for (int i = (int)claimed + 1; tiers != null && i < tiers.Count && Long(contribution, "position_points") >= Long(tiers[i], "points_required"); i++)
			{
				Grant(c.Player, Field(tiers[i], "reward"));
				reached = i;
			}
			if (reached == claimed)
				throw new CommandException(Sync, "No tier reward to collect");
			contribution["claimed_tier"] = reached;
			return null;
		}

		/// <summary>
		/// An ended challenge of the player's, with its molds' brackets and position bonuses.
		/// </summary>
		private static JsonData Challenge(CommandContext c, long uid)
		{
			JsonData challenges = Field(c.Player, "_challenges");
			foreach (string list in new[] { "past", "active", "future" })
			{
				JsonData challenge = FindUid(List(challenges, list), uid);
				if (challenge != null)
					return Over(Mold(c, "challenge", Str(challenge, "subtype")), challenge);
			}
			throw new CommandException(Answer.InvalidRequest, "Unknown challenge: " + uid);
		}

		private static JsonData Contribution(CommandContext c, JsonData challenge)
		{
			JsonData contribution = Find(List(c.Player, "challenge_contrib"), Long(challenge, "uid"), "challenge");
			if (contribution == null || Long(challenge, "end_ts") > Answer.Now())
				throw new CommandException(Sync, "Challenge " + Long(challenge, "uid") + " has no result to collect");
			return contribution;
		}

		private static List<JsonData> Standings(JsonData schedule, long challenge)
		{
			List<JsonData> standings = new List<JsonData>();
			foreach (JsonData entry in List(schedule, "contributions"))
				if (Long(entry, "challenge") == challenge)
					standings.Add(entry);
			standings.Sort((a, b) => Long(b, "points").CompareTo(Long(a, "points")));
			return standings;
		}

		private static long Position(JsonData schedule, long challenge, long owner)
		{
			return Standings(schedule, challenge).FindIndex(s => Long(s, "owner") == owner) + 1;
		}

		// ---- daily and periodic rewards

		/// <summary>
		/// The next of the player's periodic rewards (by headquarters level), once its time has come: answers
		/// its place in the list (data.result) and the next period's time and type (regular 0, epic 1 every
		/// fifth).
		/// </summary>
		private static JsonData CollectPeriodReward(CommandContext c)
		{
			if (Long(c.Player, "next_period_ts") > Answer.Now())
				throw new CommandException(Sync, "The periodic reward is not due yet");
			bool epic = Long(c.Player, "next_period_type") == 1;
			JsonData rewards = Bracket(c, epic ? "epic_period_rewards" : "period_rewards");
			if (rewards.Count == 0)
				throw new CommandException(Sync, "No periodic rewards");
			long claimed = Long(c.Player, "periods_claimed");
			int index = (int)(claimed % rewards.Count);
			Grant(c.Player, rewards[index]);
			c.Player["periods_claimed"] = claimed + 1;
			c.Player["next_period_ts"] = Answer.Now() + PeriodSeconds;
			c.Player["next_period_type"] = (claimed + 1) % 5 == 4 ? 1 : 0;
			c.Data["result"] = index;
			c.Data["next_period_ts"] = Long(c.Player, "next_period_ts");
			c.Data["next_period_type"] = Long(c.Player, "next_period_type");
			return null;
		}

		/// <summary>
		/// The daily reward, once a day; a second collection the same day is the double reward, and then
		/// none until midnight (the client's Player.CanCollectDailyReward).
		/// </summary>
		private static JsonData CollectDailyReward(CommandContext c)
		{
			long midnight = Midnight();
			long last = Long(c.Player, "last_daily_reward_ts");
			JsonData rewards = List(PlayerMold(c), "daily_rewards");
			if (rewards.Count == 0)
				throw new CommandException(Sync, "No daily rewards");
			JsonData dailies = Counter(c.Player, "dailies");
			if (last >= midnight)
			{
				if (Bool(c.Player, "last_daily_double"))
					throw new CommandException(Sync, "The daily reward is already collected");
				c.Player["last_daily_double"] = true;
				Grant(c.Player, rewards[(int)((Long(dailies, "quantity") - 1) % rewards.Count)]);
				return null;
			}
			Grant(c.Player, rewards[(int)(Long(dailies, "quantity") % rewards.Count)]);
			dailies["quantity"] = Long(dailies, "quantity") + 1;
			c.Player["last_daily_reward_ts"] = Answer.Now();
			c.Player["last_daily_double"] = false;
			return null;
		}

		private static JsonData CollectDailyBonus(CommandContext c)
		{
			string reward = Str(c.Player, "bonus_daily_reward");
			if (reward == null || Long(c.Player, "bonus_daily_expire_ts") <= Answer.Now()
				|| Long(c.Player, "last_bonus_daily_ts") >= Midnight())
				throw new CommandException(Sync, "No daily bonus to collect");
			Grant(c.Player, Mold(c, "reward", reward));
			c.Player["last_bonus_daily_ts"] = Answer.Now();
			return null;
		}

		/// <summary>
		/// The midnight (UTC) that began the server's day.
		/// </summary>
		private static long Midnight()
		{
			long now = Answer.Now();
			return now - now % 86400;
		}

		private static JsonData Bracket(CommandContext c, string key)
		{
			int headquarters = 0;
			foreach (JsonData structure in List(List(c.Player, "cities").Count > 0 ? List(c.Player, "cities")[0] : null, "structures"))
				if (Str(structure, "subtype") == "headquarters")
					headquarters = Int(structure, "level");
			JsonData rewards = Array();
			foreach (JsonData bracket in List(PlayerMold(c), key))
				if (headquarters >= Long(bracket, "min_core_level") && headquarters <= Long(bracket, "max_core_level"))
					rewards = List(bracket, "rewards");
			return rewards;
		}

		// ---- the drone of a structure

		private static JsonData StartDrone(CommandContext c)
		{
			JsonData drone = Drone(c);
			long now = Answer.Now();
			if (Str(drone, "target_mission_subtype") != null || Long(drone, "complete_ts") > now)
				throw new CommandException(Sync, "The drone is busy");
			string subtype = c.Param("mission_subtype");
			if (Find(List(drone, "missions"), subtype) == null)
				throw new CommandException(Sync, "The drone has no mission " + subtype);
			drone["target_mission_subtype"] = subtype;
			drone["complete_ts"] = now + Long(Mold(c, "drone_mission", subtype), "seconds");
			return null;
		}

		/// <summary>
		/// A finished mission's rewards: each of the mission's random rewards for the player's drone tier is won
		/// by its chance (data.results names the random rewards won; data.premium_quantity); the drone then recharges.
		/// </summary>
		private static JsonData CollectDrone(CommandContext c)
		{
			JsonData drone = Drone(c);
			long now = Answer.Now();
			string subtype = Str(drone, "target_mission_subtype");
			if (subtype == null || Long(drone, "complete_ts") > now)
				throw new CommandException(Sync, "No finished drone mission");
			JsonData mission = Mold(c, "drone_mission", subtype);
			long tier = Math.Max(Long(Mold(c, "stat", "drone_mission_tier"), "value"), 1);
			Random random = new Random();
			JsonData results = Array();
			foreach (JsonData entry in List(mission, "tier" + tier + "_rewards"))
			{
				JsonData randomReward = Over(Mold(c, "random_reward", Str(entry, "subtype")), entry);
				if (random.NextDouble() * 100 >= (double)Number(randomReward, "chance"))
					continue;
				Grant(c.Player, Field(randomReward, "reward"));
				JsonData result = new JsonData();
				result["subtype"] = Str(entry, "subtype");
				result["quantity"] = 1;
				results.Add(result);
			}
			drone.Remove("target_mission_subtype");
			drone["complete_ts"] = now + Long(Mold(c, "stat", "drone_recharge_seconds"), "value");
			c.Data["results"] = results;
			c.Data["premium_quantity"] = 0;
			return null;
		}

		private static JsonData Drone(CommandContext c)
		{
			long uid = c.LongParam("structure_uid");
			foreach (JsonData city in List(c.Player, "cities"))
			{
				JsonData structure = FindUid(List(city, "structures"), uid);
				if (structure != null && Field(structure, "drone") != null)
					return structure["drone"];
			}
			throw new CommandException(Answer.InvalidRequest, "No drone at structure " + uid);
		}

		// ---- carriers

		/// <summary>
		/// A carrier change item turns the carrier into another class at its level.
		/// </summary>
		private static JsonData ChangeCarrier(CommandContext c)
		{
			JsonData carrier = Carrier(c);
			string subtype = c.Param("carrier_subtype");
			Mold(c, "carrier", subtype);
			TakeItem(c.Player, c.Param(CommandTable.ItemSubtypeParam), 1);
			carrier["subtype"] = subtype;
			return null;
		}

		/// <summary>
		/// The carrier's next level (of the class it is turned into), paid with its costs or in premium
		/// currency as the client prices them (CostUtils.GetCostInPremium).
		/// </summary>
		private static JsonData UpgradeCarrier(CommandContext c, bool instant)
		{
			JsonData carrier = Carrier(c);
			string subtype = c.Param("carrier_subtype");
			JsonData levels = List(Over(Mold(c, "carrier", subtype), carrier), "levels");
			int next = Int(carrier, "level") + 1;
			if (next >= levels.Count)
				throw new CommandException(Sync, "The carrier is at its highest level");
			JsonData level = levels[next];
			foreach (JsonData requirement in List(level, "requirements"))
				if (Str(requirement, "subtype") == null)
					requirement["subtype"] = "structure";
			CheckRequirements(c, level);
			if (instant)
			{
				long price = 0;
				foreach (JsonData cost in List(level, "costs"))
					price += CostInPremium(c, Str(cost, "target_subtype"), Long(cost, "quantity"));
				if (Quantity(List(c.Player, "currencies"), PremiumCurrency) < price)
					throw new CommandException(Sync, "Not enough " + PremiumCurrency);
				AddCurrency(c.Player, PremiumCurrency, -price);
			}
			else
			{
				foreach (JsonData cost in List(level, "costs"))
					if (Quantity(List(c.Player, "currencies"), Str(cost, "target_subtype")) < Long(cost, "quantity"))
						throw new CommandException(Sync, "Not enough " + Str(cost, "target_subtype"));
				foreach (JsonData cost in List(level, "costs"))
					AddCurrency(c.Player, Str(cost, "target_subtype"), -Long(cost, "quantity"));
			}
			carrier["subtype"] = subtype;
			carrier["level"] = next;
			return null;
		}

		private static JsonData Carrier(CommandContext c)
		{
			long id = c.LongParam("carrier_id");
			foreach (JsonData carrier in List(c.Player, "march_carriers"))
				if (Long(carrier, "id") == id)
					return carrier;
			throw new CommandException(Answer.InvalidRequest, "No carrier " + id);
		}

		private static long CostInPremium(CommandContext c, string currencySubtype, long quantity)
		{
			JsonData currency = Mold(c, "currency", currencySubtype);
			if (Bool(currency, "premium"))
				return quantity;
			long[,] bands = Bool(currency, "rare") ? CurrencyBandsRare : CurrencyBandsRegular;
			return CityCommands.BandPrice(bands, quantity);
		}

		// ---- friends (the shard reactor)

		/// <summary>
		/// The players of the realm with a social account are the player's friends (data.friends); those the
		/// player already had keep their last collection time.
		/// </summary>
		private static JsonData PollFriends(CommandContext c)
		{
			c.Param("access_token");
			JsonData friends = List(c.Player, "friends");
			JsonData polled = Array();
			JsonData realmPlayers = Field(c.State.ReadJson("realm.json"), "players");
			foreach (JsonData other in realmPlayers ?? Array())
			{
				if (Str(other, "facebook_id") == null || Long(other, "uid") == Long(c.Player, "uid"))
					continue;
				JsonData friend = Find(friends, Long(other, "uid"), "target");
				if (friend == null)
				{
					friend = new JsonData();
					friend["target"] = Long(other, "uid");
					friend["last_collected_ts"] = 0;
				}
				friend["facebook_id"] = Str(other, "facebook_id");
				friend["real_name"] = Str(other, "name");
				friend["_target_name"] = Str(other, "name");
				friend["_target_level"] = Long(other, "level");
				friend["_last_active_ts"] = Answer.Now();
				polled.Add(friend);
			}
			c.Player["friends"] = polled;
			c.Data["friends"] = polled;
			return null;
		}

		/// <summary>
		/// A friend's shards, once a day and within the daily limit of collections (the stat
		/// friend_daily_collects, 10 without it), priced by the friend's headquarters level.
		/// </summary>
		private static JsonData CollectFriend(CommandContext c)
		{
			JsonData friend = Find(List(c.Player, "friends"), c.LongParam("target"), "target");
			if (friend == null)
				throw new CommandException(Answer.InvalidRequest, "Not a friend");
			long midnight = Midnight();
			if (Long(friend, "last_collected_ts") >= midnight)
				throw new CommandException(Sync, "Already collected today");
			int collected = 0;
			foreach (JsonData other in List(c.Player, "friends"))
				if (Long(other, "last_collected_ts") >= midnight)
					collected++;
			JsonData limit = Field(Field(Field(c.State.ReadJson("molds.json"), "stat"), "subtypes"), "friend_daily_collects");
			if (collected >= (limit != null ? Long(limit, "value") : 10))
				throw new CommandException(Sync, "Daily friend collections used up");
			friend["last_collected_ts"] = Answer.Now();
			int level = 1;
			foreach (JsonData city in List(FindUid(Field(c.State.ReadJson("realm.json"), "players"), Long(friend, "target")), "cities"))
				foreach (JsonData structure in List(city, "structures"))
					if (Str(structure, "subtype") == "headquarters")
						level = Math.Max(Int(structure, "level"), 1);
			JsonData levels = List(Mold(c, "structure", "headquarters"), "levels");
			JsonData stat = Mold(c, "stat", "friend_collection_modifier");
			double modifier = Number(stat, "value") * Number(stat, "modifier");
			foreach (JsonData currency in List(level < levels.Count ? Field(levels[level], "friend_collect_reward") : null, "currencies"))
				if (Str(currency, "subtype") == PremiumCurrency)
					AddCurrency(c.Player, PremiumCurrency, (long)Math.Floor(Long(currency, "quantity") * modifier));
			return null;
		}

		// ---- granting rewards

		/// <summary>
		/// A reward's currencies and items go to the player.
		/// </summary>
		private static void Grant(JsonData player, JsonData reward)
		{
			foreach (JsonData currency in List(reward, "currencies"))
				AddCurrency(player, Str(currency, "subtype"), Long(currency, "quantity"));
			foreach (JsonData item in List(reward, "items"))
			{
				JsonData items = List(player, "items");
				JsonData held = Find(items, Str(item, "subtype"));
				if (held == null)
				{
					held = new JsonData();
					held["subtype"] = Str(item, "subtype");
					held["quantity"] = 0L;
					items.Add(held);
				}
				held["quantity"] = Long(held, "quantity") + Long(item, "quantity");
			}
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
			if (item == null || Long(item, "quantity") < quantity)
				throw new CommandException(ItemMissing, "Not enough " + subtype);
			item["quantity"] = Long(item, "quantity") - quantity;
			if (Long(item, "quantity") == 0)
				Remove(items, item);
		}

		private static JsonData Counter(JsonData player, string subtype)
		{
			JsonData counters = List(player, "counters");
			JsonData counter = Find(counters, subtype);
			if (counter == null)
			{
				counter = new JsonData();
				counter["subtype"] = subtype;
				counter["quantity"] = 0L;
				counters.Add(counter);
			}
			return counter;
		}

		// ---- the game data: a type's default mold with a subtype's values over it

		private static JsonData Mold(CommandContext c, string type, string subtype)
		{
			JsonData byType = Field(c.State.ReadJson("molds.json"), type);
			JsonData mold = Field(Field(byType, "subtypes"), subtype);
			if (mold == null)
				throw new CommandException(Answer.InvalidRequest, "No " + type + " " + subtype);
			JsonData merged = Over(byType, mold);
			merged.Remove("subtypes");
			merged["subtype"] = subtype;
			return merged;
		}

		private static JsonData PlayerMold(CommandContext c)
		{
			return Field(c.State.ReadJson("molds.json"), "player");
		}

		/// <summary>
		/// A copy of the first object with the second's values over it (as the client parses data over its mold).
		/// </summary>
		private static JsonData Over(JsonData under, JsonData over)
		{
			JsonData merged = new JsonData();
			merged.SetJsonType(JsonType.Object);
			foreach (string key in under.Keys)
				merged[key] = under[key];
			foreach (string key in over.Keys)
				merged[key] = over[key];
			return merged;
		}

		// ---- JSON helpers

		private static JsonData Find(JsonData list, string subtype)
		{
			foreach (JsonData entry in list)
				if (Str(entry, "subtype") == subtype)
					return entry;
			return null;
		}

		private static JsonData Find(JsonData list, long value, string key)
		{
			foreach (JsonData entry in list)
				if (Long(entry, key) == value)
					return entry;
			return null;
		}

		private static JsonData FindUid(JsonData list, long uid)
		{
			return list == null ? null : Find(list, uid, "uid");
		}

		private static double Number(JsonData data, string key)
		{
			JsonData value = Field(data, key);
			return value != null && value.IsDouble ? (double)value : Long(data, key);
		}

	}
}
