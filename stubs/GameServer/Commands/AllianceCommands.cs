// Stand-in for the game's server (not the real server): the alliance commands. The server keeps the
// realm's alliances and the players beside the current one (first read from realm.json, the world's data),
// changes them as the commands say, and answers in the form the client's alliance tasks read (AllianceMold,
// PlayerMold).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LitJson;

namespace GameServerStandIn.Commands
{
	public class AllianceCommands : ICommandModule
	{
		// The client's Error codes (BelsaNex.ClientFramework.Net.Common.Error) these commands answer.
		private const int AllianceTagTaken = 10008;
		private const int AllianceNameTaken = 10009;
		private const int AllianceAlreadyInvited = 10010;
		private const int AllianceClosed = 10012;
		private const int AllianceFull = 10014;
		private const int LookupNotFound = 10030;
		private const int AllianceRequired = 10129;
		private const int AllianceLowRankError = 10138;
		private const string PremiumCurrency = "currency1";
		private const int DefaultMaxMembers = 50;
		// The members that may help one request, as the realm's requests (realm.json) take.
		private const int HelpLimit = 5;

		// The world of this server: alliances by uid (AllianceMold keys), their members (PlayerMold keys; the
		// current player stands in them as a copy of its state), and the players in no alliance.
		private readonly Dictionary<long, JsonData> alliances = new Dictionary<long, JsonData>();
		private readonly Dictionary<long, List<JsonData>> members = new Dictionary<long, List<JsonData>>();
		private readonly List<JsonData> unaligned = new List<JsonData>();
		private bool loaded;
		private long nextUid = 9000;
		private JsonData molds;

		// One world a server (the module is made once a command table).
		private static readonly ConditionalWeakTable<ServerState, AllianceCommands> worlds = new ConditionalWeakTable<ServerState, AllianceCommands>();

		public void Register(CommandTable table)
		{
			Add(table, "/alliance/check_name", (w, c) => w.CheckTaken(c, "name", "alliance_name"));
			Add(table, "/alliance/check_tag", (w, c) => w.CheckTaken(c, "tag", "alliance_tag"));
			Add(table, "/alliance/create", (w, c) => w.Create(c));
			Add(table, "/alliance/search", (w, c) => w.Search(c));
			Add(table, "/alliance/recommend", (w, c) => w.Recommend(c));
			Add(table, "/alliance/lookup", (w, c) => w.Lookup(c));
			Add(table, "/alliance/lookup_members", (w, c) => w.LookupMembers(c));
			Add(table, "/alliance/join", (w, c) => w.Join(c));
			Add(table, "/alliance/leave", (w, c) => w.Leave(c, false));
			Add(table, "/alliance/disband", (w, c) => w.Leave(c, true));
			Add(table, "/alliance/invite", (w, c) => w.Invite(c));
			Add(table, "/alliance/decline", (w, c) => w.Decline(c));
			Add(table, "/alliance/promote", (w, c) => w.ChangeRank(c, "promote", 1));
			Add(table, "/alliance/demote", (w, c) => w.ChangeRank(c, "demote", -1));
			Add(table, "/alliance/kick", (w, c) => w.Kick(c));
			Add(table, "/alliance/change_leader", (w, c) => w.ChangeLeader(c));
			Add(table, "/alliance/edit", (w, c) => w.Edit(c));
			Add(table, "/alliance/edit_text", (w, c) => w.EditText(c));
			Add(table, "/alliance/item", (w, c) => w.Rename(c));
			Add(table, "/alliance/add_nap_alliance", (w, c) => w.AddNap(c));
			Add(table, "/alliance/remove_nap_alliance", (w, c) => w.RemoveNap(c));
			Add(table, "/alliance/help", (w, c) => w.Help(c, c.LongParam("alliance_help_request_id")));
			Add(table, "/alliance/help_all", (w, c) => w.Help(c, -1));
			Add(table, "/structure/request_help", (w, c) => w.RequestHelp(c, "structure"));
			Add(table, "/research/request_help", (w, c) => w.RequestHelp(c, "research"));
			Add(table, "/city/request_help", (w, c) => w.RequestHelp(c, "production_queue"));
			Add(table, "/alliance/rallies", (w, c) => w.Rallies(c));
			Add(table, "/structure/rally", (w, c) => w.StartRally(c));
			Add(table, "/player/claim_caches", (w, c) => w.ClaimCaches(c));
			Add(table, "/cache/claim", (w, c) => w.TakeCache(c, true));
			Add(table, "/cache/dismiss", (w, c) => w.TakeCache(c, false));
		}

		private static void Add(CommandTable table, string command, Func<AllianceCommands, CommandContext, JsonData> handler)
		{
			table.Add(command, c =>
			{
				AllianceCommands world = worlds.GetValue(c.State, state => new AllianceCommands());
				world.Load(c.State);
				return handler(world, c);
			});
		}

		/// <summary>
		/// For the other commands that describe a player: a member of an alliance of the server's world as the
		/// world holds it (its alliance, its rank, and the alliance as "_alliance"); null for a player in none.
		/// </summary>
		public static JsonData DescribeMember(ServerState state, long playerUid)
		{
			AllianceCommands world = worlds.GetValue(state, key => new AllianceCommands());
			world.Load(state);
			foreach (KeyValuePair<long, List<JsonData>> entry in world.members)
			{
				JsonData member = entry.Value.Find(m => Long(m, "uid") == playerUid);
				if (member != null)
				{
					JsonData described = Copy(member);
					described["_alliance"] = world.Describe(world.alliances[entry.Key], null);
					return described;
				}
			}
			return null;
		}

		// ---- the world

		/// <summary>
		/// The realm's alliances and players, from the world's data (realm.json): a player's "alliance" makes
		/// it a member.
		/// </summary>
		private void Load(ServerState state)
		{
			if (loaded)
				return;
			loaded = true;
			JsonData world = state.ReadJson("realm.json");
			if (world != null && world.ContainsKey("alliances"))
			{
				foreach (JsonData seed in world["alliances"])
				{
					long uid = Long(seed, "uid");
					alliances[uid] = Copy(seed);
					members[uid] = new List<JsonData>();
				}
			}
			if (world != null && world.ContainsKey("players"))
			{
				foreach (JsonData seed in world["players"])
				{
					JsonData player = Copy(seed);
					if (!player.ContainsKey("home_realm") && player.ContainsKey("realm"))
						player["home_realm"] = player["realm"];
					long uid = Long(player, "alliance", -1);
					if (members.ContainsKey(uid))
						members[uid].Add(player);
					else
						unaligned.Add(player);
				}
			}
			// The current player, when its state names an alliance of the world, is one of its members.
			long own = Long(state.Player, "alliance", -1);
			if (own >= 0 && members.ContainsKey(own))
				members[own].Add(Self(state.Player));
			// An alliance's invite to the player reaches it as a social notification, which it may answer.
			foreach (JsonData alliance in alliances.Values)
			{
				JsonData invite = FindInvite(alliance, Long(state.Player, "uid"));
				if (invite == null)
					continue;
				JsonData sender = FindMember(Long(alliance, "uid"), Long(invite, "sender"));
				JsonData values = new JsonData();
				values["source"] = "invite";
				values["alliance_uid"] = Long(alliance, "uid");
				values["alliance_name"] = Str(alliance, "name") ?? "";
				values["alliance_icon"] = Long(alliance, "icon");
				values["player_uid"] = Long(invite, "sender");
				values["player_name"] = Str(sender, "name") ?? "";
				values["responded"] = false;
				NotificationCommands.Send(state, "social", values);
			}
		}

		/// <summary>
		/// The current player as the alliance's other members see it.
		/// </summary>
		private JsonData Self(JsonData player)
		{
			JsonData self = new JsonData();
			foreach (string key in new[] { "uid", "name", "power", "realm", "home_realm", "alliance", "alliance_rank", "title" })
			{
				if (player.ContainsKey(key))
					self[key] = player[key];
			}
			return self;
		}

		private JsonData OwnAlliance(CommandContext c)
		{
			JsonData alliance;
			long uid = Long(c.Player, "alliance", -1);
			if (uid < 0 || !alliances.TryGetValue(uid, out alliance))
				throw new CommandException(AllianceRequired, "The player is in no alliance");
			return alliance;
		}

		private JsonData Find(CommandContext c, string param)
		{
			JsonData alliance;
			if (!alliances.TryGetValue(c.LongParam(param), out alliance))
				throw new CommandException(LookupNotFound, "No alliance " + c.Param(param));
			return alliance;
		}

		private JsonData FindMember(long allianceUid, long playerUid)
		{
			return members[allianceUid].Find(m => Long(m, "uid") == playerUid);
		}

		/// <summary>
		/// The alliance as the client's AllianceMold reads it: its own keys and the counts of its members.
		/// </summary>
		private JsonData Describe(JsonData alliance, CommandContext c)
		{
			JsonData answer = Copy(alliance);
			List<JsonData> list = members[Long(alliance, "uid")];
			long power = 0;
			foreach (JsonData member in list)
				power += Long(member, "power");
			answer["_members"] = list.Count;
			answer["_power"] = power;
			if (!answer.ContainsKey("max_members"))
				answer["max_members"] = DefaultMaxMembers;
			return answer;
		}

		private JsonData Results(IEnumerable<JsonData> items)
		{
			JsonData array = new JsonData();
			array.SetJsonType(JsonType.Array);
			foreach (JsonData item in items)
				array.Add(item);
			return array;
		}

		private int RankPosition(CommandContext c, string rank)
		{
			JsonData mold = Mold(c, "alliance_rank", rank);
			return mold != null && mold.ContainsKey("position") ? (int)mold["position"] : 0;
		}

		private string RankAt(CommandContext c, int position)
		{
			JsonData ranks = Subtypes(c, "alliance_rank");
			if (ranks != null)
			{
				foreach (string rank in ranks.Keys)
				{
					if (RankPosition(c, rank) == position)
						return rank;
				}
			}
			return null;
		}

		private void CheckPermission(CommandContext c, JsonData actor, string permission)
		{
			JsonData rank = Mold(c, "alliance_rank", Str(actor["alliance_rank"], "subtype"));
			if (rank != null && rank.ContainsKey("permissions"))
			{
				foreach (JsonData granted in rank["permissions"])
				{
					if (Str(granted, "subtype") == permission)
						return;
				}
			}
			throw new CommandException(AllianceLowRankError, "The rank lacks the permission " + permission);
		}

		private JsonData Actor(CommandContext c, JsonData alliance)
		{
			return FindMember(Long(alliance, "uid"), Long(c.Player, "uid"));
		}

		/// <summary>
		/// The current player joins with the rank: its state gets the alliance (as /player/load gives it).
		/// </summary>
		private void Enter(CommandContext c, JsonData alliance, string rank)
		{
			long uid = Long(alliance, "uid");
			c.Player["alliance"] = uid;
			JsonData allianceRank = new JsonData();
			allianceRank["subtype"] = rank;
			c.Player["alliance_rank"] = allianceRank;
			c.Player["alliance_join_ts"] = Answer.Now();
			members[uid].Add(Self(c.Player));
			c.Player["_alliance"] = Describe(alliance, c);
		}

		private void Exit(CommandContext c)
		{
			c.Player["alliance"] = -1;
			if (c.Player.ContainsKey("alliance_rank"))
				c.Player.Remove("alliance_rank");
			if (c.Player.ContainsKey("_alliance"))
				c.Player.Remove("_alliance");
		}

		// ---- founding and finding alliances

		private JsonData CheckTaken(CommandContext c, string key, string param)
		{
			c.Data["exists"] = Taken(key, c.Param(param));
			return null;
		}

		private bool Taken(string key, string value)
		{
			foreach (JsonData alliance in alliances.Values)
			{
				if (string.Equals(Str(alliance, key), value, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		private JsonData Create(CommandContext c)
		{
			if (Long(c.Player, "alliance", -1) >= 0)
				throw new CommandException(Answer.InvalidRequest, "The player is in an alliance already");
			string name = c.Param("alliance_name");
			string tag = c.Param("alliance_tag");
			if (Taken("name", name))
				throw new CommandException(AllianceNameTaken, "Alliance name taken: " + name);
			if (Taken("tag", tag))
				throw new CommandException(AllianceTagTaken, "Alliance tag taken: " + tag);
			JsonData config = c.State.ReadJson("config.json");
			long cost = config != null && config.ContainsKey("alliance_create_cost") ? Long(config, "alliance_create_cost") : 1000;
			AddCurrency(c.Player, PremiumCurrency, -cost);

			long uid = ++nextUid;
			JsonData alliance = new JsonData();
			alliance["uid"] = uid;
			alliance["name"] = name;
			alliance["tag"] = tag;
			alliance["icon"] = (int)c.LongParam("alliance_icon");
			alliance["status"] = (int)c.LongParam("alliance_status");
			alliance["description"] = c.Params.Get("alliance_description") ?? "";
			alliance["motd"] = "";
			alliance["language"] = Str(c.Player, "language") ?? "en-US";
			alliance["realm"] = Long(c.Player, "home_realm", Long(c.Player, "realm"));
			alliance["created_ts"] = Answer.Now();
			alliance["channel"] = uid;
			alliances[uid] = alliance;
			members[uid] = new List<JsonData>();
			Enter(c, alliance, "leader");
			c.Data["uid"] = uid;
			c.Data["channel_uid"] = uid;
			return null;
		}

		private JsonData Search(CommandContext c)
		{
			long realm = c.LongParam("realm_uid");
			string text = c.Param("alliance_name_tag_search");
			List<JsonData> found = new List<JsonData>();
			foreach (JsonData alliance in alliances.Values)
			{
				if (Long(alliance, "realm") == realm
					&& (Str(alliance, "name").IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0
						|| Str(alliance, "tag").IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0))
					found.Add(Describe(alliance, c));
			}
			c.Data["results"] = Results(found);
			return null;
		}

		/// <summary>
		/// The alliances of the player's realm that it may join: not closed and not full.
		/// </summary>
		private JsonData Recommend(CommandContext c)
		{
			long realm = Long(c.Player, "home_realm", Long(c.Player, "realm"));
			List<JsonData> found = new List<JsonData>();
			foreach (JsonData alliance in alliances.Values)
			{
				JsonData described = Describe(alliance, c);
				if (Long(alliance, "realm") == realm && Long(alliance, "status") != 0
					&& Long(described, "_members") < Long(described, "max_members"))
					found.Add(described);
			}
			c.Data["results"] = Results(found);
			return null;
		}

		private JsonData Lookup(CommandContext c)
		{
			JsonData alliance = Find(c, "lookup_uid");
			c.Data["_invited"] = Invited(alliance, Long(c.Player, "uid"));
			return Describe(alliance, c);
		}

		private JsonData LookupMembers(CommandContext c)
		{
			JsonData alliance = Find(c, "lookup_uid");
			List<JsonData> list = new List<JsonData>();
			foreach (JsonData member in members[Long(alliance, "uid")])
				list.Add(Copy(member));
			c.Data["results"] = Results(list);
			return null;
		}

		private bool Invited(JsonData alliance, long playerUid)
		{
			return FindInvite(alliance, playerUid) != null;
		}

		private JsonData FindInvite(JsonData alliance, long playerUid)
		{
			if (!alliance.ContainsKey("invites"))
				return null;
			foreach (JsonData invite in alliance["invites"])
			{
				if (Long(invite, "target") == playerUid && !invite.ContainsKey("decline_ts"))
					return invite;
			}
			return null;
		}

		// ---- membership

		private JsonData Join(CommandContext c)
		{
			JsonData alliance = Find(c, "alliance_uid");
			long playerUid = Long(c.Player, "uid");
			if (Long(c.Player, "alliance", -1) >= 0)
				throw new CommandException(Answer.InvalidRequest, "The player is in an alliance already");
			long status = Long(alliance, "status");
			if (status == 0 || (status == 1 && !Invited(alliance, playerUid)))
				throw new CommandException(AllianceClosed, "The alliance takes no new members");
			long max = alliance.ContainsKey("max_members") ? Long(alliance, "max_members") : DefaultMaxMembers;
			if (members[Long(alliance, "uid")].Count >= max)
				throw new CommandException(AllianceFull, "The alliance is full");
			JsonData invite = FindInvite(alliance, playerUid);
			if (invite != null)
				RemoveFrom(alliance["invites"], invite);
			Enter(c, alliance, "member");
			c.Data["alliance"] = Describe(alliance, c);
			return null;
		}

		/// <summary>
		/// Leaving as the last member, or disbanding, ends the alliance.
		/// </summary>
		private JsonData Leave(CommandContext c, bool disband)
		{
			JsonData alliance = OwnAlliance(c);
			long uid = Long(alliance, "uid");
			List<JsonData> list = members[uid];
			JsonData self = Actor(c, alliance);
			if (disband || list.Count > 1)
				CheckPermission(c, self, disband ? "disband" : "leave");
			list.Remove(self);
			Exit(c);
			if (disband || list.Count == 0)
			{
				foreach (JsonData member in list)
				{
					member["alliance"] = -1;
					unaligned.Add(member);
				}
				alliances.Remove(uid);
				members.Remove(uid);
			}
			return null;
		}

		private JsonData Invite(CommandContext c)
		{
			JsonData alliance = OwnAlliance(c);
			CheckPermission(c, Actor(c, alliance), "invite");
			long target = c.LongParam("target_uid");
			if (unaligned.Find(p => Long(p, "uid") == target) == null)
				throw new CommandException(LookupNotFound, "No player " + target + " without an alliance");
			if (Invited(alliance, target))
				throw new CommandException(AllianceAlreadyInvited, "Player " + target + " is invited already");
			if (!alliance.ContainsKey("invites"))
			{
				alliance["invites"] = new JsonData();
				alliance["invites"].SetJsonType(JsonType.Array);
			}
			JsonData invite = new JsonData();
			invite["target"] = target;
			invite["sender"] = Long(c.Player, "uid");
			invite["created_ts"] = Answer.Now();
			alliance["invites"].Add(invite);
			return null;
		}

		private JsonData Decline(CommandContext c)
		{
			JsonData alliance = Find(c, "alliance_uid");
			JsonData invite = FindInvite(alliance, Long(c.Player, "uid"));
			if (invite == null)
				throw new CommandException(Answer.InvalidRequest, "No invite to decline");
			invite["decline_ts"] = Answer.Now();
			return null;
		}

		/// <summary>
		/// The target must rank below the actor, and a promotion must stay below it too.
		/// </summary>
		private JsonData ChangeRank(CommandContext c, string permission, int step)
		{
			JsonData alliance = OwnAlliance(c);
			JsonData actor = Actor(c, alliance);
			CheckPermission(c, actor, permission);
			JsonData target = Target(c, alliance);
			int actorPosition = RankPosition(c, Str(actor["alliance_rank"], "subtype"));
			int position = RankPosition(c, Str(target["alliance_rank"], "subtype"));
			string rank = RankAt(c, position + step);
			if (position >= actorPosition || rank == null || (step > 0 && position + step >= actorPosition))
				throw new CommandException(AllianceLowRankError, "The rank can't be changed so");
			target["alliance_rank"]["subtype"] = rank;
			return null;
		}

		private JsonData Target(CommandContext c, JsonData alliance)
		{
			JsonData target = FindMember(Long(alliance, "uid"), c.LongParam("target_uid"));
			if (target == null)
				throw new CommandException(LookupNotFound, "No member " + c.Param("target_uid"));
			return target;
		}

		private JsonData Kick(CommandContext c)
		{
			JsonData alliance = OwnAlliance(c);
			JsonData actor = Actor(c, alliance);
			CheckPermission(c, actor, "kick");
			JsonData target = Target(c, alliance);
			if (RankPosition(c, Str(target["alliance_rank"], "subtype")) >= RankPosition(c, Str(actor["alliance_rank"], "subtype")))
				throw new CommandException(AllianceLowRankError, "Only a member of a lower rank may be kicked");
			members[Long(alliance, "uid")].Remove(target);
			target["alliance"] = -1;
			target.Remove("alliance_rank");
			unaligned.Add(target);
			return null;
		}

		/// <summary>
		/// The target becomes leader and the leader steps down one rank.
		/// </summary>
		private JsonData ChangeLeader(CommandContext c)
		{
			JsonData alliance = OwnAlliance(c);
			JsonData actor = Actor(c, alliance);
			CheckPermission(c, actor, "change_leader");
			JsonData target = Target(c, alliance);
			string leader = Str(actor["alliance_rank"], "subtype");
			target["alliance_rank"]["subtype"] = leader;
			actor["alliance_rank"]["subtype"] = RankAt(c, RankPosition(c, leader) - 1);
			c.Player["alliance_rank"] = Copy(actor["alliance_rank"]);
			return null;
		}

		// ---- the alliance's settings

		private JsonData Edit(CommandContext c)
		{
			JsonData alliance = OwnAlliance(c);
			CheckPermission(c, Actor(c, alliance), "edit");
			// AllianceSetting: Status 0, Icon 1.
			long setting = c.LongParam("setting");
			if (setting == 0)
				alliance["status"] = (int)c.LongParam("setting_value");
			else if (setting == 1)
				alliance["icon"] = (int)c.LongParam("setting_value");
			else
				throw new CommandException(Answer.InvalidRequest, "No setting " + setting);
			return null;
		}

		/// <summary>
		/// AllianceSetting: Description 2, Motd 3 (the bulletin board, stamped with the time it changed).
		/// </summary>
		private JsonData EditText(CommandContext c)
		{
			JsonData alliance = OwnAlliance(c);
			CheckPermission(c, Actor(c, alliance), "edit");
			long setting = c.LongParam("setting");
			string text = c.Param("setting_text");
			if (setting == 2)
				alliance["description"] = text;
			else if (setting == 3)
			{
				alliance["motd"] = text;
				alliance["motd_changed_ts"] = Answer.Now();
			}
			else
				throw new CommandException(Answer.InvalidRequest, "No text setting " + setting);
			return null;
		}

		/// <summary>
		/// The rename item gives the alliance a new name and tag.
		/// </summary>
		private JsonData Rename(CommandContext c)
		{
			JsonData alliance = OwnAlliance(c);
			CheckPermission(c, Actor(c, alliance), "edit");
			string name = c.Param("alliance_name");
			string tag = c.Param("alliance_tag");
			if (!string.Equals(name, Str(alliance, "name"), StringComparison.OrdinalIgnoreCase) && Taken("name", name))
				throw new CommandException(AllianceNameTaken, "Alliance name taken: " + name);
			if (!string.Equals(tag, Str(alliance, "tag"), StringComparison.OrdinalIgnoreCase) && Taken("tag", tag))
				throw new CommandException(AllianceTagTaken, "Alliance tag taken: " + tag);
			TakeItem(c.Player, c.Param("item_subtype"));
			alliance["name"] = name;
			alliance["tag"] = tag;
			return null;
		}

		private JsonData AddNap(CommandContext c)
		{
			JsonData alliance = OwnAlliance(c);
			CheckPermission(c, Actor(c, alliance), "edit");
			JsonData other = Find(c, "alliance_uid");
			if (Long(other, "uid") == Long(alliance, "uid") || NapOf(alliance, Long(other, "uid")) != null)
				throw new CommandException(Answer.InvalidRequest, "No pact to add with " + c.Param("alliance_uid"));
			AddNapEntry(alliance, other);
			AddNapEntry(other, alliance);
			return null;
		}

		private void AddNapEntry(JsonData alliance, JsonData other)
		{
			if (!alliance.ContainsKey("nap_alliances"))
			{
				alliance["nap_alliances"] = new JsonData();
				alliance["nap_alliances"].SetJsonType(JsonType.Array);
			}
			JsonData nap = new JsonData();
			nap["alliance"] = Long(other, "uid");
			nap["added_ts"] = Answer.Now();
			nap["_alliance_name"] = Str(other, "name");
			nap["_alliance_tag"] = Str(other, "tag");
			nap["_alliance_realm"] = Long(other, "realm");
			nap["_alliance_icon"] = Long(other, "icon");
			alliance["nap_alliances"].Add(nap);
		}

		private JsonData NapOf(JsonData alliance, long otherUid)
		{
			if (!alliance.ContainsKey("nap_alliances"))
				return null;
			foreach (JsonData nap in alliance["nap_alliances"])
			{
				if (Long(nap, "alliance") == otherUid)
					return nap;
			}
			return null;
		}

		private JsonData RemoveNap(CommandContext c)
		{
			JsonData alliance = OwnAlliance(c);
			CheckPermission(c, Actor(c, alliance), "edit");
			long otherUid = c.LongParam("alliance_uid");
			JsonData nap = NapOf(alliance, otherUid);
			if (nap == null)
				throw new CommandException(Answer.InvalidRequest, "No pact with " + otherUid);
			RemoveFrom(alliance["nap_alliances"], nap);
			JsonData other;
			if (alliances.TryGetValue(otherUid, out other) && NapOf(other, Long(alliance, "uid")) != null)
				RemoveFrom(other["nap_alliances"], NapOf(other, Long(alliance, "uid")));
			// The members learn of it by the alliance notification, by which the client drops the pact.
			JsonData values = new JsonData();
			values["source"] = "removed_nap_alliance";
			values["player_uid"] = Long(c.Player, "uid");
			values["player_name"] = Str(c.Player, "name");
			values["nap_alliance_uid"] = otherUid;
			values["nap_alliance_name"] = Str(nap, "_alliance_name") ?? "";
			values["nap_alliance_tag"] = Str(nap, "_alliance_tag") ?? "";
			NotificationCommands.Send(c.State, "alliance", values);
			return null;
		}

		// ---- help

		/// <summary>
		/// A timer of the player's asks its alliance for help: a help request the members may answer, as the
		/// realm's requests are: the structure's, research's or queue's subtype and level, the helpers it
		/// takes (HelpLimit), and the timer's end as its expiry.
		/// </summary>
		private JsonData RequestHelp(CommandContext c, string subtype)
		{
			JsonData alliance = OwnAlliance(c);
			JsonData target = HelpTarget(c, subtype);
			if (target == null)
				throw new CommandException(Answer.InvalidRequest, "No " + subtype + " timer to help");
			if (!alliance.ContainsKey("help_requests"))
			{
				alliance["help_requests"] = new JsonData();
				alliance["help_requests"].SetJsonType(JsonType.Array);
			}
			JsonData request = new JsonData();
			long id = ++nextUid;
			request["id"] = id;
			request["subtype"] = subtype;
			request["target_subtype"] = Str(target, "subtype");
			request["level"] = Long(target, "level");
			request["limit"] = HelpLimit;
			request["expire_ts"] = Long(target, subtype == "production_queue" ? "finish_ts" : "upgrade_ts");
			request["player"] = Long(c.Player, "uid");
			request["_player_name"] = Str(c.Player, "name");
			request["created_ts"] = Answer.Now();
			request["helpers"] = new JsonData();
			request["helpers"].SetJsonType(JsonType.Array);
			alliance["help_requests"].Add(request);
			c.Data["help_request_id"] = id;
			return null;
		}

		/// <summary>
		/// The player's structure (by structure_uid), research (research_subtype) or production queue
		/// (productionqueue_subtype) whose timer the request is for; null when the player has none.
		/// </summary>
		private static JsonData HelpTarget(CommandContext c, string subtype)
		{
			if (subtype == "research")
				return Entry(c.Player, "research", c.Params.Get("research_subtype"));
			if (subtype == "structure")
				return CityEntry(c, "structures", "uid", c.Params.Get("structure_uid"));
			return CityEntry(c, "production_queues", "subtype", c.Params.Get("productionqueue_subtype"));
		}

		/// <summary>
		/// The entry of a list of the player's cities (structures, production_queues) whose key holds the value, or null.
		/// </summary>
		private static JsonData CityEntry(CommandContext c, string list, string key, string value)
		{
			foreach (JsonData city in c.Player["cities"])
			{
				if (!city.ContainsKey(list))
					continue;
				foreach (JsonData entry in city[list])
				{
					if (Str(entry, key) == value)
						return entry;
				}
			}
			return null;
		}

		/// <summary>
		/// The player helps one request (or, with -1, every one it may): not its own, not helped by it yet and
		/// not full; each help pays the help currency, as the client's tasks count it.
		/// </summary>
		private JsonData Help(CommandContext c, long requestId)
		{
			JsonData alliance = OwnAlliance(c);
			long playerUid = Long(c.Player, "uid");
			int helped = 0;
			if (alliance.ContainsKey("help_requests"))
			{
				foreach (JsonData request in alliance["help_requests"])
				{
					JsonData helpers = request["helpers"];
					if ((requestId >= 0 && Long(request, "id") != requestId) || Long(request, "player") == playerUid
						|| (request.ContainsKey("limit") && helpers.Count >= Long(request, "limit")) || HasHelped(helpers, playerUid))
						continue;
					JsonData help = new JsonData();
					help["player"] = playerUid;
					help["_player_name"] = Str(c.Player, "name");
					helpers.Add(help);
					helped++;
				}
			}
			if (helped == 0)
				throw new CommandException(Answer.InvalidRequest, "No help request to answer");
			JsonData config = c.State.ReadJson("config.json");
			string currency = config != null && config.ContainsKey("help_currency") ? Str(config, "help_currency") : "currency8";
			long quantity = config != null && config.ContainsKey("help_quantity_quantity") ? Long(config, "help_quantity_quantity") : 100;
			AddCurrency(c.Player, currency, quantity * helped);
			return null;
		}

		private bool HasHelped(JsonData helpers, long playerUid)
		{
			foreach (JsonData help in helpers)
			{
				if (Long(help, "player") == playerUid)
					return true;
			}
			return false;
		}

		/// <summary>
		/// The members whose situation room holds a rally (data.results.players, as PlayerMolds).
		/// </summary>
		private JsonData Rallies(CommandContext c)
		{
			JsonData alliance = OwnAlliance(c);
			List<JsonData> rallying = new List<JsonData>();
			foreach (JsonData member in members[Long(alliance, "uid")])
			{
				JsonData player = Long(member, "uid") == Long(c.Player, "uid") ? c.Player : member;
				if (HasRally(player))
					rallying.Add(player);
			}
			JsonData results = new JsonData();
			results["players"] = Results(rallying);
			c.Data["results"] = results;
			return null;
		}

		/// <summary>
		/// The player's situation room (structure_uid) opens a rally on a tile (x, y), briefed for the given
		/// seconds: a member whose rank may rally, with no briefing running, pays the rally's cost in alliance
		/// currency (the config's rally_start_cost, else the client's 2500), and the room holds the rally as
		/// the alliance's rallies list it: its target, the capacity of the room's level and its start.
		/// </summary>
		private JsonData StartRally(CommandContext c)
		{
			JsonData alliance = OwnAlliance(c);
			CheckPermission(c, Actor(c, alliance), "rally");
			JsonData room = CityEntry(c, "structures", "uid", c.Param("structure_uid"));
			long seconds = c.LongParam("seconds");
			if (room == null || Str(room, "subtype") != "war_room" || seconds <= 0 || Long(room, "rally_start_ts") > Answer.Now())
				throw new CommandException(Answer.InvalidRequest, "No rally can be briefed in " + c.Param("structure_uid"));
			JsonData config = c.State.ReadJson("config.json");
			long cost = config != null && config.ContainsKey("rally_start_cost") ? Long(config, "rally_start_cost") : 2500;
			JsonData currency = Entry(c.Player, "currencies", "currency8");
			if (Long(currency, "quantity") < cost)
				throw new CommandException(Answer.InvalidRequest, "The rally costs " + cost);
			currency["quantity"] = Long(currency, "quantity") - cost;

			int x = (int)c.LongParam("x");
			int y = (int)c.LongParam("y");
			room["rally_target_x"] = x;
			room["rally_target_y"] = y;
			RallyTarget(c, room, x, y);
			room["rally_capacity"] = LevelStat(Mold(c, "structure", "war_room"), Long(room, "level"), "rally_capacity");
			room["rally_duration"] = seconds;
			room["rally_start_ts"] = Answer.Now() + seconds;
			return null;
		}

		/// <summary>
		/// A rally's target as the client reads it: a location by its subtype, else the city's owner by name.
		/// </summary>
		private static void RallyTarget(CommandContext c, JsonData room, int x, int y)
		{
			JsonData realm = c.State.ReadJson("realm.json");
			foreach (JsonData location in realm["locations"])
			{
				if (Long(location, "x") == x && Long(location, "y") == y)
				{
					room["rally_target_type"] = "location";
					room["rally_target_name"] = Str(location, "subtype");
					return;
				}
			}
			room["rally_target_type"] = "city";
			foreach (JsonData player in realm["players"])
			{
				foreach (JsonData city in player["cities"])
				{
					if (Long(city, "x") == x && Long(city, "y") == y)
						room["rally_target_name"] = Str(player, "name");
				}
			}
		}

		private static long LevelStat(JsonData mold, long level, string stat)
		{
			if (mold == null || !mold.ContainsKey("levels") || level < 0 || level >= mold["levels"].Count || !mold["levels"][(int)level].ContainsKey("stats"))
				return 0;
			foreach (JsonData entry in mold["levels"][(int)level]["stats"])
			{
				if (Str(entry, "subtype") == stat)
					return Long(entry, "value");
			}
			return 0;
		}

		private bool HasRally(JsonData player)
		{
			if (!player.ContainsKey("cities"))
				return false;
			foreach (JsonData city in player["cities"])
			{
				if (!city.ContainsKey("structures"))
					continue;
				foreach (JsonData structure in city["structures"])
				{
					if (Long(structure, "rally_start_ts") > 0)
						return true;
				}
			}
			return false;
		}

		// ---- caches

		/// <summary>
		/// Each cache claimed draws one of the game data's random rewards (data.results: cache_id,
		/// cache_quantity, subtype, quantity).
		/// </summary>
		private JsonData ClaimCaches(CommandContext c)
		{
			JsonData caches = Caches(c.Player);
			List<JsonData> results = new List<JsonData>();
			for (int i = 0; i < caches.Count; i++)
				results.Add(Claim(c, caches[i], i));
			caches.Clear();
			c.Data["results"] = Results(results);
			return null;
		}

		private JsonData TakeCache(CommandContext c, bool claim)
		{
			JsonData caches = Caches(c.Player);
			int id = (int)c.LongParam("cache_id");
			if (id < 0 || id >= caches.Count)
				throw new CommandException(Answer.InvalidRequest, "No cache " + id);
			JsonData cache = caches[id];
			RemoveFrom(caches, cache);
			if (claim)
			{
				JsonData result = Claim(c, cache, id);
				c.Data["subtype"] = result["subtype"];
				c.Data["quantity"] = result["quantity"];
			}
			return null;
		}

		private JsonData Claim(CommandContext c, JsonData cache, int id)
		{
			JsonData rewards = Subtypes(c, "random_reward");
			if (rewards == null || rewards.Count == 0)
				throw new CommandException(Answer.InvalidRequest, "No random reward in the game data");
			// Drawn by each random reward's chance.
			double total = 0;
			foreach (string key in rewards.Keys)
				total += Chance(rewards[key]);
			double draw = new Random().NextDouble() * total;
			string subtype = null;
			foreach (string key in rewards.Keys)
			{
				subtype = key;
				draw -= Chance(rewards[key]);
				if (draw < 0)
					break;
			}
			int cacheQuantity = cache.ContainsKey("quantity") ? (int)Long(cache, "quantity") : 1;
			Grant(c, Mold(c, "random_reward", subtype), cacheQuantity);
			JsonData result = new JsonData();
			result["cache_id"] = id;
			result["cache_quantity"] = cacheQuantity;
			result["subtype"] = subtype;
			result["quantity"] = 1;
			return result;
		}

		private static double Chance(JsonData randomReward)
		{
			return randomReward.ContainsKey("chance") ? double.Parse(randomReward["chance"].ToString(), System.Globalization.CultureInfo.InvariantCulture) : 1;
		}

		/// <summary>
		/// The currencies and items of a random reward's reward, times the count.
		/// </summary>
		private void Grant(CommandContext c, JsonData randomReward, int count)
		{
			JsonData reward = randomReward != null && randomReward.ContainsKey("reward") ? randomReward["reward"] : null;
			if (reward == null)
				return;
			if (reward.ContainsKey("currencies"))
			{
				foreach (JsonData currency in reward["currencies"])
					AddCurrency(c.Player, Str(currency, "subtype"), Long(currency, "quantity") * count);
			}
			if (reward.ContainsKey("items"))
			{
				foreach (JsonData item in reward["items"])
					AddItem(c.Player, Str(item, "subtype"), Long(item, "quantity") * count);
			}
		}

		private JsonData Caches(JsonData player)
		{
			if (!player.ContainsKey("caches"))
			{
				player["caches"] = new JsonData();
				player["caches"].SetJsonType(JsonType.Array);
			}
			return player["caches"];
		}

		// ---- the player's state and the game data

		private static void AddCurrency(JsonData player, string subtype, long quantity)
		{
			JsonData currency = Entry(player, "currencies", subtype);
			long have = currency != null ? Long(currency, "quantity") : 0;
			if (have + quantity < 0)
				throw new CommandException(Answer.InvalidRequest, "Not enough " + subtype);
			if (currency == null)
			{
				currency = new JsonData();
				currency["subtype"] = subtype;
				player["currencies"].Add(currency);
			}
			currency["quantity"] = have + quantity;
		}

		private static void AddItem(JsonData player, string subtype, long quantity)
		{
			JsonData item = Entry(player, "items", subtype);
			if (item == null)
			{
				item = new JsonData();
				item["subtype"] = subtype;
				item["quantity"] = 0;
				player["items"].Add(item);
			}
			item["quantity"] = Long(item, "quantity") + quantity;
		}

		private static void TakeItem(JsonData player, string subtype)
		{
			JsonData item = Entry(player, "items", subtype);
			if (item == null || Long(item, "quantity") < 1)
				throw new CommandException(Answer.InvalidRequest, "No item " + subtype);
			item["quantity"] = Long(item, "quantity") - 1;
		}

		private static JsonData Entry(JsonData player, string list, string subtype)
		{
			if (!player.ContainsKey(list))
			{
				player[list] = new JsonData();
				player[list].SetJsonType(JsonType.Array);
			}
			foreach (JsonData entry in player[list])
			{
				if (Str(entry, "subtype") == subtype)
					return entry;
			}
			return null;
		}

		private JsonData Subtypes(CommandContext c, string type)
		{
			if (molds == null)
				molds = c.State.ReadJson("molds.json");
			return molds != null && molds.ContainsKey(type) && molds[type].ContainsKey("subtypes") ? molds[type]["subtypes"] : null;
		}

		private JsonData Mold(CommandContext c, string type, string subtype)
		{
			JsonData subtypes = Subtypes(c, type);
			return subtypes != null && subtype != null && subtypes.ContainsKey(subtype) ? subtypes[subtype] : null;
		}

		private static void RemoveFrom(JsonData array, JsonData element)
		{
			JsonData kept = new JsonData();
			kept.SetJsonType(JsonType.Array);
			foreach (JsonData entry in array)
			{
				if (!ReferenceEquals(entry, element))
					kept.Add(entry);
			}
			array.Clear();
			foreach (JsonData entry in kept)
				array.Add(entry);
		}

		/// <summary>
		/// A deep copy, walked by hand: ToJson keeps an object's text once written, even after a child changes.
		/// </summary>
		private static JsonData Copy(JsonData json)
		{
			if (json == null)
				return null;
			JsonData copy = new JsonData();
			if (json.IsObject)
			{
				copy.SetJsonType(JsonType.Object);
				foreach (string key in json.Keys)
					copy[key] = Copy(json[key]);
			}
			else if (json.IsArray)
			{
				copy.SetJsonType(JsonType.Array);
				foreach (JsonData element in json)
					copy.Add(Copy(element));
			}
			else if (json.IsString)
				return new JsonData((string)json);
			else if (json.IsLong)
				return new JsonData((long)json);
			else if (json.IsInt)
				return new JsonData((int)json);
			else if (json.IsDouble)
				return new JsonData((double)json);
			else if (json.IsBoolean)
				return new JsonData((bool)json);
			return copy;
		}

		private static string Str(JsonData json, string key)
		{
			return json != null && json.ContainsKey(key) && json[key] != null ? json[key].ToString() : null;
		}

		private static long Long(JsonData json, string key, long fallback = 0)
		{
			if (json == null || !json.ContainsKey(key) || json[key] == null)
				return fallback;
			JsonData value = json[key];
			if (value.IsLong)
				return (long)value;
			if (value.IsInt)
				return (int)value;
			long parsed;
			return long.TryParse(value.ToString(), out parsed) ? parsed : fallback;
		}
	}
}
