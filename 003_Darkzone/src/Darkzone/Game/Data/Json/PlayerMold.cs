/*
 * Holds a player's record parsed from JSON. OnParseKey runs once per JSON key and fills scalar
 * fields directly and nested arrays through ParseBaseObjectArray, guided by the inherited isMold
 * flag. DoClone builds a new PlayerMold and copies fields one at a time; the arrays and nested
 * objects it copies are shared by reference, not duplicated. Convert turns a parsed instance into
 * a Player through the explicit operator, which rejects instances flagged as molds. Fields
 * starting with an underscore are status values that arrive under their own JSON keys alongside
 * the stored data.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace Darkzone.Game.Data.Json
{
	/// <summary>
	/// Implements INameable through GetName, which returns the parsed name field.
	/// </summary>
	public class PlayerMold : JsonGameMold, INameable
	{
		//Declarations
		public long uid;
		public long zenmezo_uid;
		/// <summary>
		/// Filled from the JSON key "realm", not "realm_uid".
		/// </summary>
		public long realm_uid;
		public string language;
		public string name;
		public long vip_points;
		public long created_ts;
		public string facebook_id;
		public string googleplay_id;
		public string gamecenter_id;
		public string steam_id;
		public string amazon_id;
		public string thirdparty_code;
		public string thirdparty_field;
		public string thirdparty_value;
		public string thirdparty_name;
		public bool thirdparty_linked;
		public bool mailing_list;
		public TitleMold title;
		public long home_realm;
		public ToplistPositionMold[] weekly_positions;

		public long last_active_ts;
		public long last_accessed_ts;
		public string primary_swrve_id;
		public long bonus_daily_expire_ts;
		public string bonus_daily_reward;
		public long last_bonus_daily_ts;
		public bool last_daily_double;

		/// <summary>
		/// Starts at -1 and is filled from the JSON key "alliance". DoClone copies it only when it
		/// is zero or more, so a clone otherwise keeps its own -1.
		/// </summary>
		public long allianceUid = -1;
		public int vip_complete_base;
		public long purchase_xp;
		public SaleMold[] sales;
		public PurchaseLevelMold[] purchase_levels;
		public ChallengeContribMold[] challenge_contrib;

		public TutorialMold[] tutorials;
		public CarrierMold[] march_carriers;
		public long last_march_id;
		//PlayerMold march by uid dictionary, used to convert
		public MarchMold[] marches;
		public StationedUnitsMold[] stationed_units;
		public List<Notification> notifications;
		//Only the latest conversation for each other player in player facing scenarios
		public ConversationMold[] conversations;
		public BlockedPlayerMold[] blocked_players;

		//Daily Reward
		public long vip_expire_ts;
		public long last_daily_reward_ts;
		public long last_free_spin_ts;
		public long next_period_ts;
		public bool high_spin_enabled;
		public int periods_claimed;
		public int next_period_type;
		public AllianceRankMold alliance_rank;
		public long alliance_join_ts;

		public RewardMold[] daily_rewards;
		public RewardBracketMold[] period_rewards;
		public RewardBracketMold[] epic_period_rewards;
		public RandomRewardMold[] spin_rewards;
		public RandomRewardMold[] high_spin_rewards;

		//Containers
		//PlayerMold counter by name dictionary, used to convert
		public CounterMold[] counters;
		public MissionMold[] missions;
		public ObjectiveMold[] objectives;
		public BuffMold[] buffs;
		//PlayerMold currency by name dictionary, used to convert
		public CurrencyMold[] currencies;
		//PlayerMold city by uid dictionary, used to convert
		public CityMold[] cities;
		//PlayerMold item by uid dictionary, used to convert
		public ItemMold[] items;
		public StatMold[] stats;
		public DeviceMold[] devices;
		public ResearchMold[] research;
		public VipLevelMold[] vip_levels;
		public CacheMold[] caches;

		//Transient/Calculated status
		public long _network_power;
		public AllianceMold _alliance;
		public CapturedHeroesMold[] _heroes;
		public RalliedUnitsMold[] _rallied_units;
		public PlayerChallengesMold _challenges;
		public bool _online;
		public int _outposts;
		public string _alliance_tag;
		public long _points;
		/// <summary>
		/// Filled from the JSON key "hero_icon", which has no leading underscore.
		/// </summary>
		public int _hero_icon;
		public NewsMold[] _news;
		public string _zdm_code;
		public long _last_session_end_ts;
		public bool _vip_active;
		/// <summary>
		/// Stays -1 unless the JSON carries "_toplist_position".
		/// </summary>
		public int _toplist_position = -1;
		/// <summary>
		/// CloneNew and DoClone both go through this constructor, so every field starts at its
		/// declared default before any values are copied.
		/// </summary>
		public PlayerMold() : base(GameDataJson.PLAYER) { }

		/// <summary>
		/// Returns an empty PlayerMold that holds only the field defaults, with allianceUid and
		/// _toplist_position at -1; DoClone is the one that copies values.
		/// </summary>
		public override JsonGameMold CloneNew()
		{
			return new PlayerMold();
		}

		/// <summary>
		/// This is a shallow copy. Value fields are copied, but arrays, the notifications list and
		/// nested molds such as title and _alliance are assigned by reference, so changing an
		/// element through the clone also changes it in the source.
		/// </summary>
		protected override object DoClone()
		{
			var other = new PlayerMold();
			other.uid = uid;
			other.zenmezo_uid = zenmezo_uid;
			other.realm_uid = realm_uid;
			other.language = language;
			other.name = name;
			other.vip_points = vip_points;
			other.created_ts = created_ts;
			other.steam_id = steam_id;
			other.amazon_id = amazon_id;
			other.thirdparty_code = thirdparty_code;
			other.thirdparty_field = thirdparty_field;
			other.thirdparty_value = thirdparty_value;
			other.thirdparty_name = thirdparty_name;
			other.thirdparty_linked = thirdparty_linked;
			other.mailing_list = mailing_list;
			other.title = title;
			other.home_realm = home_realm;
			other.weekly_positions = weekly_positions;

			other.last_active_ts = last_active_ts;
			other.last_accessed_ts = last_accessed_ts;
			other.primary_swrve_id = primary_swrve_id;
			other._zdm_code = _zdm_code;
			other.bonus_daily_expire_ts = bonus_daily_expire_ts;
			other.bonus_daily_reward = bonus_daily_reward;
			other.last_bonus_daily_ts = last_bonus_daily_ts;
			other.last_daily_double = last_daily_double;

			other._alliance_tag = _alliance_tag;
			other._points = _points;
			other.vip_complete_base = vip_complete_base;
			other.googleplay_id = googleplay_id;
			other.gamecenter_id = gamecenter_id;
			other.facebook_id = facebook_id;
			other.purchase_xp = purchase_xp;
			other.sales = sales;
			other.purchase_levels = purchase_levels;
			other.challenge_contrib = challenge_contrib;
			other.tutorials = tutorials;
			other.march_carriers = march_carriers;
			other.marches = marches;
			other.last_march_id = last_march_id;

			other.stationed_units = stationed_units;
			other.blocked_players = blocked_players;
			other.conversations = conversations;
			other.notifications = notifications;
			other.vip_expire_ts = vip_expire_ts;
			other.last_daily_reward_ts = last_daily_reward_ts;
			other.last_free_spin_ts = last_free_spin_ts;
			other.next_period_ts = next_period_ts;
			other.high_spin_enabled = high_spin_enabled;
			other.periods_claimed = periods_claimed;
			other.next_period_type = next_period_type;

			// The new instance already holds -1, so any negative allianceUid ends up as -1 in the
			// clone. For example, -5 becomes -1, while 42 is copied as 42.
			if (allianceUid >= 0){
				other.allianceUid = allianceUid;
			}
			other.alliance_rank = alliance_rank;
			other.alliance_join_ts = alliance_join_ts;

			other.caches = caches;
			other.daily_rewards = daily_rewards;
			other.period_rewards = period_rewards;
			other.epic_period_rewards = epic_period_rewards;
			other.spin_rewards = spin_rewards;
			other.high_spin_rewards = high_spin_rewards;

			other.missions = missions;
			other.objectives = objectives;
			other.counters = counters;
			other.buffs = buffs;
			other.currencies = currencies;
			other.cities = cities;
			other.items = items;
			other.stats = stats;
			other.devices = devices;
			other.research = research;
			other.vip_levels = vip_levels;
			other._network_power = _network_power;
			other._alliance = _alliance;
			other._heroes = _heroes;
			other._challenges = _challenges;
			other._online = _online;
			other._outposts = _outposts;
			other._hero_icon = _hero_icon;
			other._news = _news;
			other._last_session_end_ts = _last_session_end_ts;
			other._vip_active = _vip_active;
			other._toplist_position = _toplist_position;


			return other;
		}

		/// <summary>
		/// Goes through the explicit operator below, so calling it on an instance whose isMold is
		/// true throws InvalidCastException.
		/// </summary>
		public override GameData Convert()
		{
			return (Player) this;
		}


		public static explicit operator Player(PlayerMold playerData)
		{
			// Casting to object forces a reference comparison, so no == overload in the base types
			// takes part in this check. A null input returns null rather than throwing.
			if ((object) playerData == null){
				return null;
			}
			// Only instances parsed as non-molds become Player objects.
			if (playerData.isMold){
				throw new InvalidCastException("Cannot cast from a mold");
			}

			return new Player(playerData);
		}

		/// <summary>
		/// Called with each key of the JSON object. Some keys map to fields with a different name,
		/// and keys that have no case, such as "type", "name_index", "last_notification_id" or any
		/// unknown key, set nothing.
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch (key)
			{
				case "uid":
					uid = value.GetLong();
					break;
				case "zenmezo_uid":
					zenmezo_uid = value.GetLong(false);
					break;
				// The key "realm" fills realm_uid, while "home_realm" further down fills a
				// separate field.
				case "realm":
					realm_uid = value.GetLong(false);
					break;
				case "vip_points":
					vip_points = value.GetLong();
					break;
				case "created_ts":
					created_ts = value.GetLong(false);
					break;
				case "vip_expire_ts":
					vip_expire_ts = value.GetLong(false);
					break;
				case "last_daily_reward_ts":
					last_daily_reward_ts = value.GetLong(false);
					break;
				case "last_free_spin_ts":
					last_free_spin_ts = value.GetLong(false);
					break;
				case "next_period_ts":
					next_period_ts = value.GetLong(false);
					break;
				case "high_spin_enabled":
					high_spin_enabled = (bool) value;
					break;
				case "periods_claimed":
					periods_claimed = (int) value;
					break;
				case "next_period_type":
					next_period_type = (int) value;
					break;
				case "name":
					// Checking for null first lets a JSON null clear the field instead of reaching
					// the string cast; the same guard is used for the platform ids and thirdparty
					// strings below.
					name = (value != null) ? ((string) value) : null;
					break;
				case "language":
					language = (string) value;
					break;
				case "last_active_ts":
					last_active_ts = value.GetLong(false);
					break;
				case "facebook_id":
					facebook_id = (value != null) ? ((string) value) : null;
					break;
				case "googleplay_id":
					googleplay_id = (value != null) ? ((string) value) : null;
					break;
				case "gamecenter_id":
					gamecenter_id = (value != null) ? ((string) value) : null;
					break;
				case "steam_id":
					steam_id = (value != null) ? ((string) value) : null;
					break;
				case "amazon_id":
					amazon_id = (value != null) ? ((string) value) : null;
					break;
				case "thirdparty_code":
					thirdparty_code = (value != null) ? ((string) value) : null;
					break;
				case "thirdparty_field":
					thirdparty_field = (value != null) ? ((string) value) : null;
					break;
				case "thirdparty_value":
					thirdparty_value = (value != null) ? ((string) value) : null;
					break;
				case "thirdparty_name":
					thirdparty_name = (value != null) ? ((string) value) : null;
					break;
				case "thirdparty_linked":
					thirdparty_linked = value.GetBoolean();
					break;
				case "mailing_list":
					mailing_list = value.GetBoolean();
					break;
				case "currencies":
					// Currencies are read only when isMold is false, so a mold keeps whatever
					// currencies it already held. Items and buffs use the same guard.
					if (!isMold){
						currencies = value.ParseBaseObjectArray<CurrencyMold>(isMold);
					}
					break;
				case "cities":
					cities = value.ParseBaseObjectArray<CityMold>(isMold);
					break;
				case "items":
					if (!isMold){
						items = value.ParseBaseObjectArray<ItemMold>(isMold);
					}
					break;
				case "stats":
					// This overload also receives the current stats array, as do vip_levels and
					// the reward and purchase_levels arrays; most other array keys pass only
					// isMold.
					stats = value.ParseBaseObjectArray<StatMold>(stats, isMold);
					break;
				case "devices":
					devices = value.ParseBaseObjectArray<DeviceMold>(isMold);
					break;
				case "research":
					research = value.ParseBaseObjectArray<ResearchMold>(isMold);
					break;
				case "vip_levels":
					vip_levels = value.ParseBaseObjectArray<VipLevelMold>(vip_levels, isMold);
					break;
				case "alliance":
					// The key "alliance" carries a number that is stored as the alliance uid.
					allianceUid = value.GetLong(false);
					break;
				case "alliance_rank":
					alliance_rank = value.ParseBaseObject<AllianceRankMold>(isMold);
					break;
				case "alliance_join_ts":
					alliance_join_ts = value.GetLong(false);
					break;
				case "caches":
					caches = value.ParseBaseObjectArray<CacheMold>(isMold);
					break;
				case "blocked_players":
					blocked_players = value.ParseBaseObjectArray<BlockedPlayerMold>(isMold);
					break;
				case "conversations":
					conversations = value.ParseBaseObjectArray<ConversationMold>(isMold);
					// The sort is skipped when the parse result is null. Otherwise conversations
					// are ordered by created_ts ascending, so 30, 10, 20 becomes 10, 20, 30.
					if (conversations != null){
						Array.Sort(conversations, (a, b) => a.created_ts.CompareTo(b.created_ts));
					}
					break;
				case "notifications":
					notifications = Notification.ParseNotifications(value, true);
					break;
				case "buffs":
					if (!isMold){
						buffs = value.ParseBaseObjectArray<BuffMold>(isMold);
					}
					break;
				case "daily_rewards":
					daily_rewards = value.ParseBaseObjectArray<RewardMold>(daily_rewards, isMold);
					break;
				case "period_rewards":
					period_rewards = value.ParseBaseObjectArray<RewardBracketMold>(period_rewards, isMold);
					break;
				case "epic_period_rewards":
					epic_period_rewards = value.ParseBaseObjectArray<RewardBracketMold>(epic_period_rewards, isMold);
					break;
				case "spin_rewards":
					spin_rewards = value.ParseBaseObjectArray<RandomRewardMold>(spin_rewards, isMold);
					break;
				case "high_spin_rewards":
					high_spin_rewards = value.ParseBaseObjectArray<RandomRewardMold>(high_spin_rewards, isMold);
					break;
				case "counters":
					counters = value.ParseBaseObjectArray<CounterMold>(isMold);
					break;
				case "missions":
					missions = value.ParseBaseObjectArray<MissionMold>(isMold);
					break;
				case "objectives":
					objectives = value.ParseBaseObjectArray<ObjectiveMold>(isMold);
					break;
				case "marches":
					marches = value.ParseBaseObjectArray<MarchMold>(isMold);
					break;
				case "last_march_id":
					last_march_id = value.GetLong();
					break;
				// The JSON key has a leading underscore, but the field does not.
				case "_stationed_units":
					stationed_units = value.ParseBaseObjectArray<StationedUnitsMold>(isMold);
					break;
				case "march_carriers":
					march_carriers = value.ParseBaseObjectArray<CarrierMold>(isMold);
					break;
				case "tutorials":
					tutorials = value.ParseBaseObjectArray<TutorialMold>(isMold);
					break;
				case "purchase_xp":
					purchase_xp = value.GetLong();
					break;
				case "sales":
					sales = value.ParseBaseObjectArray<SaleMold>(isMold);
					break;
				case "challenge_contrib":
					challenge_contrib = value.ParseBaseObjectArray<ChallengeContribMold>(isMold);
					break;
				case "purchase_levels":
					purchase_levels = value.ParseBaseObjectArray<PurchaseLevelMold>(purchase_levels, isMold);
					break;
				case "vip_complete_base":
					vip_complete_base = (int) value;
					break;
				case "primary_swrve_id":
					primary_swrve_id = value.GetString(false);
					break;
				case "bonus_daily_expire_ts":
					bonus_daily_expire_ts = value.GetLong(false);
					break;
				case "bonus_daily_reward":
					bonus_daily_reward = value.GetString(false);
					break;
				case "last_bonus_daily_ts":
					last_bonus_daily_ts = value.GetLong(false);
					break;
				case "last_daily_double":
					last_daily_double = (bool) value;
					break;
				case "title":
					title = value.ParseBaseObject<TitleMold>(isMold);
					break;
				case "power":
					_network_power = value.GetLong();
					break;
				case "_alliance":
					// A value that is null or is not a JSON object leaves _alliance null instead
					// of being parsed.
					_alliance = value != null && value.IsObject ? value.ParseBaseObject<AllianceMold>(isMold) : null;
					break;
				case "_heroes":
					_heroes = value.ParseBaseObjectArray<CapturedHeroesMold>(isMold);
					break;
				case "_challenges":
					_challenges = value.ParseBaseObject<PlayerChallengesMold>(isMold);
					break;
				case "_rallied_units":
					_rallied_units = value.ParseBaseObjectArray<RalliedUnitsMold>(isMold);
					break;
				case "_online":
					_online = (bool) value;
					break;
				case "_outposts":
					_outposts = (int) value;
					break;
				case "_points":
					_points = value.GetLong();
					break;
				case "_alliance_tag":
					_alliance_tag = value.GetString(false);
					break;
				case "hero_icon":
					_hero_icon = value.GetInt(false);
					break;
				case "_news":
					_news = value.ParseBaseObjectArray<NewsMold>(isMold);
					break;
				case "_zdm_code":
					_zdm_code = value.GetString(false);
					break;
				// Both spellings fill the same field. When both appear, the key handled later
				// overwrites the earlier value.
				case "last_session_end_ts":
				case "_last_session_end_ts":
					_last_session_end_ts = value.GetLong(false);
					break;
				case "_vip_active":
					_vip_active = value.GetBoolean();
					break;
				case "_toplist_position":
					_toplist_position = value.GetInt();
					break;
				case "last_accessed_ts":
					last_accessed_ts = value.GetLong(false);
					break;
				case "weekly_positions":
					weekly_positions = value.ParseBaseObjectArray<ToplistPositionMold>(isMold);
					break;
				// These keys are matched but set nothing, the same outcome as the default case.
				case "type":
					break;
				case "name_index":
					break;
				case "home_realm":
					home_realm = value.GetLong(false);
					break;
				case "last_notification_id":
					break;
				default:
					break;
			}
		}

		#region INameable
		/// <summary>
		/// Returns the parsed name, which stays null when the JSON has no name or a null name.
		/// </summary>
		public string GetName()
		{
			return name;
		}
		#endregion
	}
}
