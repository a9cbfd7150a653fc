// Stand-in for the game's server (not the real server): the commands of the player's account: the name
// check and the rename, the accounts of the sign-in services linked to the player (a token of the SDK
// stand-ins is "local:" and the signed-in user's id), the mailing list and the attribution. The other
// players it knows are those of realm.json; which player an account is linked to is
// kept here, seeded from their data.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LitJson;
using static GameServerStandIn.JsonFields;

namespace GameServerStandIn.Commands
{
	public class AccountCommands : ICommandModule
	{
		// The client's Error codes (BelsaNex.ClientFramework.Net.Common.Error) these commands answer.
		private const int PlayerNameTaken = 10013;
		private const int ConnectCodeNotFound = 10017;
		private const int SwearFilterFailure = 10018;
		private const int InvalidEmailAddress = 10027;
		private const int PlayerError = 10097;
		private const int ItemMissing = 10115;
		// The client's ThirdPartyAction, sent as its number.
		private const long MoveDevice = 2;
		private const long MoveId = 3;
		private const string TokenPrefix = "local:";
		// The client's Player.NamePattern.
		private static readonly Regex NamePattern = new Regex(@"^(?=.{3,16}$)\S+(\s\S+)?$");
		private static readonly string[] AccountFields = { "facebook_id", "googleplay_id", "gamecenter_id", "amazon_id", "steam_id" };

		// "<field>:<id>" -> the uid of the player the account is linked to.
		private Dictionary<string, long> owners;
		// A code handed out for an account that another player holds -> "<field>:<id>".
		private readonly Dictionary<string, string> codes = new Dictionary<string, string>();
		private readonly HashSet<string> mailingList = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		public void Register(CommandTable table)
		{
			table.Add("/player/check_name", CheckName);
			table.AddItem("/player/item", "player_rename", Rename);
			table.Add("/player/thirdparty_register", RegisterAccount);
			table.Add("/player/thirdparty_deregister", DeregisterAccount);
			table.Add("/player/thirdparty_action", AccountAction);
			table.Add("/player/join_mailing_list", JoinMailingList);
			table.Add("/player/set_adjust", SetAdjust);
			table.Add("/player/set_advertising_id", c => { c.Player["advertising_id"] = c.Param("advertising_id"); return null; });
			table.Add("/player/purchase_steam_dlc", SteamDlc);
		}

		// ---- the name

		private static JsonData CheckName(CommandContext c)
		{
			c.Data["exists"] = Taken(c, CheckedName(c));
			return null;
		}

		/// <summary>
		/// The rename item gives the player the name, when no one else holds it.
		/// </summary>
		private static JsonData Rename(CommandContext c)
		{
			string name = CheckedName(c);
			if (Taken(c, name))
				throw new CommandException(PlayerNameTaken, "Name taken: " + name);
			JsonData item = null;
			foreach (JsonData owned in List(c.Player, "items"))
				if (Str(owned, "subtype") == c.Param("item_subtype") && Long(owned, "quantity") > 0)
					item = owned;
			if (item == null)
				throw new CommandException(ItemMissing, "No rename item");
			item["quantity"] = Long(item, "quantity") - 1;
			c.Player["name"] = name;
			return null;
		}

		private static string CheckedName(CommandContext c)
		{
			string name = c.Param("player_name");
			if (!NamePattern.IsMatch(name))
				throw new CommandException(SwearFilterFailure, "Not a valid name: " + name);
			return name;
		}

		private static bool Taken(CommandContext c, string name)
		{
			foreach (JsonData other in OtherPlayers(c))
				if (string.Equals(Str(other, "name"), name, StringComparison.OrdinalIgnoreCase))
					return true;
			return false;
		}

		// ---- the linked accounts

		/// <summary>
		/// A new account is linked to the player and its id answered in data.value; one that another
		/// player holds is answered with that player (data.player) and a code that thirdparty_action takes.
		/// </summary>
		private JsonData RegisterAccount(CommandContext c)
		{
			string field = AccountField(c);
			string token = c.Params.Get("oauth_token") ?? c.Params.Get("ticket") ?? c.Params.Get("gc_id");
			if (token == null || !token.StartsWith(TokenPrefix, StringComparison.Ordinal) || token.Length == TokenPrefix.Length)
				throw new CommandException(PlayerError, "The sign-in could not be verified");
			string account = field + ":" + token.Substring(TokenPrefix.Length);
			long owner;
			if (Owners(c).TryGetValue(account, out owner) && owner != Long(c.Player, "uid"))
			{
				string code = Guid.NewGuid().ToString("N");
				codes[code] = account;
				c.Data["code"] = code;
				c.Data["player"] = OtherPlayer(c, owner);
				return null;
			}
			Link(c, account);
			return null;
		}

		private void Link(CommandContext c, string account)
		{
			int colon = account.IndexOf(':');
			string field = account.Substring(0, colon);
			Unlink(c, field);
			Owners(c)[account] = Long(c.Player, "uid");
			c.Player[field] = account.Substring(colon + 1);
			c.Data["field"] = field;
			c.Data["value"] = account.Substring(colon + 1);
		}

		private void Unlink(CommandContext c, string field)
		{
			string id = Str(c.Player, field);
			if (id == null)
				return;
			Owners(c).Remove(field + ":" + id);
			c.Player.Remove(field);
		}

		private JsonData DeregisterAccount(CommandContext c)
		{
			Unlink(c, AccountField(c));
			return null;
		}

		/// <summary>
		/// The player's choice for an account that another player holds: MoveId takes the account over to
		/// this player. MoveDevice (this device playing the other player) is refused: this server keeps one
		/// player.
		/// </summary>
		private JsonData AccountAction(CommandContext c)
		{
			string account;
			if (!codes.TryGetValue(c.Param("thirdparty_code"), out account))
				throw new CommandException(ConnectCodeNotFound, "Unknown code");
			long action = c.LongParam("thirdparty_action");
			if (action == MoveDevice)
				throw new CommandException(PlayerError, "This server keeps one player");
			if (action != MoveId)
				throw new CommandException(PlayerError, "Unknown action " + action);
			codes.Remove(c.Param("thirdparty_code"));
			Link(c, account);
			return null;
		}

		private static string AccountField(CommandContext c)
		{
			string field = c.Param("type");
			if (System.Array.IndexOf(AccountFields, field) < 0)
				throw new CommandException(PlayerError, "Unknown account type " + field);
			return field;
		}

		private Dictionary<string, long> Owners(CommandContext c)
		{
			if (owners != null)
				return owners;
			owners = new Dictionary<string, long>();
			List<JsonData> players = OtherPlayers(c);
			players.Add(c.Player);
			foreach (JsonData player in players)
				foreach (string field in AccountFields)
					if (Str(player, field) != null)
						owners[field + ":" + Str(player, field)] = Long(player, "uid");
			return owners;
		}

		// ---- the mailing list and the attribution

		/// <summary>
		/// An address is taken once; joining gives the reward that the config's mail_list_reward names.
		/// </summary>
		private JsonData JoinMailingList(CommandContext c)
		{
			string email = c.Param("email_address").Trim();
			if (email.IndexOf('@') <= 0 || email.IndexOf('@') == email.Length - 1 || !mailingList.Add(email))
				throw new CommandException(InvalidEmailAddress, "Address not taken: " + email);
			c.Player["mailing_list"] = true;
			JsonData config = c.State.ReadJson("config.json");
			JsonData reward = Field(Field(Field(c.State.ReadJson("molds.json"), "reward"), "subtypes"), Str(config, "mail_list_reward") ?? "");
			foreach (JsonData currency in List(reward, "currencies"))
			{
				JsonData held = null;
				foreach (JsonData owned in List(c.Player, "currencies"))
					if (Str(owned, "subtype") == Str(currency, "subtype"))
						held = owned;
				if (held == null)
				{
					held = new JsonData();
					held["subtype"] = Str(currency, "subtype");
					List(c.Player, "currencies").Add(held);
				}
				held["quantity"] = Long(held, "quantity") + Long(currency, "quantity");
			}
			return null;
		}

		private static JsonData SetAdjust(CommandContext c)
		{
			foreach (string key in new[] { "adjust_network_name", "adjust_campaign_name", "adjust_adgroup_name", "adjust_creative_name" })
				c.Player[key] = c.Params.Get(key) ?? "";
			return null;
		}

		/// <summary>
		/// Without app_id, the Steam add-ons this server has a record of, in data.available: none, no Steam
		/// purchase reaches it. Claiming one (app_id) is refused: no Steam account owns it here.
		/// </summary>
		private static JsonData SteamDlc(CommandContext c)
		{
			if (c.Params.Has("app_id"))
				throw new CommandException(PlayerError, "No Steam add-on " + c.Param("app_id") + " is owned");
			JsonData available = new JsonData();
			available.SetJsonType(JsonType.Array);
			c.Data["available"] = available;
			return null;
		}

		// ---- helpers

		/// <summary>
		/// The players the server knows besides the current one (realm.json's).
		/// </summary>
		private static List<JsonData> OtherPlayers(CommandContext c)
		{
			List<JsonData> players = new List<JsonData>();
			foreach (JsonData player in List(c.State.ReadJson("realm.json"), "players"))
				players.Add(player);
			players.RemoveAll(p => Long(p, "uid") == Long(c.Player, "uid"));
			return players;
		}

		private static JsonData OtherPlayer(CommandContext c, long uid)
		{
			JsonData player = OtherPlayers(c).Find(p => Long(p, "uid") == uid);
			JsonData copy = JsonMapper.ToObject(player.ToJson());
			if (!copy.ContainsKey("type"))
				copy["type"] = "player";
			return copy;
		}
	}
}
