/*
 * Holds one player's account, social, reward, march and ranking data, filled in from JSON one key
 * at a time. OnParseKey maps each key to a field, and the JSON key names do not always match the
 * field names. Numbers and strings are converted with the JsonData helpers. Nested objects and
 * arrays go through JsonDataExtensions with the same moldManager and isMold flag, so child molds
 * are parsed in the same mode. DoClone makes a shallow copy: scalar fields are duplicated, but
 * arrays, the notification list and nested molds are shared with the source.
 */
using System;
using System.Collections.Generic;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientFramework;

namespace BelsaNex.ClientUnity.Data
{
	/// <summary>
	/// GetName satisfies INameable by returning the parsed name exactly as stored, so it can be
	/// null.
	/// </summary>
	public class PlayerMold : JsonGameMold, INameable
	{
		/// <summary>
		/// Read from the "uid" key with the no-argument GetLong; stays 0 when the key never
		/// arrives.
		/// </summary>
		public long uid;
		/// <summary>
		/// Only home_realm carries the -1 initializer, so realm_uid starts at 0. realm_uid is
		/// filled from the JSON key "realm", not "realm_uid".
		/// </summary>
		public long realm_uid, home_realm = -1;
		/// <summary>
		/// Stays -1 until an "alliance" key is parsed. It is separate from _alliance, which comes
		/// from the "_alliance" key as a full object.
		/// </summary>
		public long allianceUid = -1;
		public bool admin;
		public string language;
		public string name;
		public int player_icon;
		public long created_ts;
		public string facebook_id;
		public string googleplay_id;
		public string gamecenter_id;
		public string steam_id;
		public string amazon_id;
		public string primary_swrve_id;
		public string thirdparty_code;
		public string thirdparty_field;
		public string thirdparty_value;
		public string thirdparty_name;
		public bool thirdparty_linked;
		public bool mailing_list;
		/// <summary>
		/// Parsed as a single nested object; it is among the keys the parser groups as both private
		/// and public player data.
		/// </summary>
		public TitleMold title;
		public long last_active_ts;
		public long last_accessed_ts;
		public long last_session_id;
		public long vip_points;
		public int vip_complete_base;
		public long vip_expire_ts;
		/// <summary>
		/// Like the other mold arrays, it is replaced as a whole on each parse of its key, not
		/// merged with earlier contents.
		/// </summary>
		public VipLevelMold[] vip_levels;
		public long item_help_id;
		public string item_help_subtype;
		public long item_help_timestamp;
		public long bonus_daily_expire_ts;
		public string bonus_daily_reward;
		public long last_bonus_daily_ts;
		public bool last_daily_double;
		public long last_daily_reward_ts;
		public long last_free_spin_ts;
		public long next_period_ts;
		public bool high_spin_enabled;
		public int periods_claimed;
		public int next_period_type;
		public RewardMold last_admin_reward;
		public RewardMold[] daily_rewards;
		public RewardBracketMold[] period_rewards;
		public RewardBracketMold[] epic_period_rewards;
		public RandomRewardMold[] spin_rewards;
		public RandomRewardMold[] high_spin_rewards;
		public long purchase_xp;
		public SaleMold[] sales;
		public PurchaseLevelMold[] purchase_levels;
		public PurchasableRewardMold[] purchasable_rewards;
		public AllianceRankMold alliance_rank;
		public long alliance_join_ts;
		public int shutdown_alliance_rank;
		public ChallengeContribMold[] challenge_contrib;
		public ToplistPositionMold[] weekly_positions;
		public TutorialMold[] tutorials;
		public PrivateLocationMold[] private_locations;
		public FriendMold[] friends;
		public BlockedPlayerMold[] blocked_players;
		public CarrierMold[] march_carriers;
		public CarrierMold carrier_overflow; // Overflowing supplies that cannot fit in the carrier.
		public long last_march_id;
		public long last_carrier_id;
		public int carrier_limit;
		public MarchMold[] marches;
		/// <summary>
		/// Filled from the key "_stationed_units", with a leading underscore that the field name
		/// lacks.
		/// </summary>
		public StationedUnitsMold[] stationed_units;

		/// <summary>
		/// This is the only collection kept as a List rather than an array. It is built by
		/// Notification.ParseNotifications instead of JsonDataExtensions, and DoClone hands the
		/// same list instance to the copy.
		/// </summary>
		public List<Notification> notifications;

		/// <summary>
		/// After parsing, kept sorted by created_ts in ascending order.
		/// </summary>
		public ConversationMold[] conversations;
		public CounterMold[] counters;
		public  MissionMold[] missions;
		public  ObjectiveMold[] objectives;
		public  TrialMold[] daily_trials;
		public BuffMold[] buffs;
		/// <summary>
		/// Like items and buffs, this field is only assigned when isMold is false; otherwise its
		/// key is skipped and the field keeps its previous value.
		/// </summary>
		public  CurrencyMold[] currencies;
		public  CityMold[] cities;
		public  ItemMold[] items;
		public  DeviceMold[] devices;
		public  ResearchMold[] research;
		public CacheMold[] caches;
		public  ClaimedNewsRewardMold[] claimed_news_rewards;

		/// <summary>
		/// Filled from the JSON key "power".
		/// </summary>
		public long _network_power;
		/// <summary>
		/// Set to null whenever the incoming value is not a JSON object, so a missing or non-object
		/// payload clears any earlier alliance.
		/// </summary>
		public AllianceMold _alliance;
		public CapturedHeroesMold[] _heroes;
		public  RalliedUnitsMold[] _rallied_units;
		public  OverwriteMold[] _overwrites;
		public PlayerChallengesMold _challenges;
		public bool _online;
		public int _outposts;
		public string _alliance_tag;
		public long _points;
		/// <summary>
		/// Filled from the JSON key "hero_icon", without the underscore.
		/// </summary>
		public int _hero_icon;
		public NewsMold[] _news;
		public NewsRewardMold[] _news_rewards;
		public string _zdm_code;
		/// <summary>
		/// Two JSON keys, with and without the underscore, both write here; whichever is parsed
		/// last wins.
		/// </summary>
		public long _last_session_end_ts;
		public bool _vip_active;
		/// <summary>
		/// Stays -1 until a "_toplist_position" key is parsed.
		/// </summary>
		public int _toplist_position = -1;
		/// <summary>
		/// Each of these cached toplist values is a long, except toplist6_cached_value, which is a
		/// double read with GetDouble.
		/// </summary>
		public long toplist3_cached_value;
		public long toplist4_cached_value;
		public long toplist5_cached_value;
		public double toplist6_cached_value;
		public long toplist7_cached_value;
		public long toplist8_cached_value;
		public long toplist9_cached_value;
		public long toplist10_cached_value;
		public long toplist11_cached_value;
		public long toplist12_cached_value;
		public long toplist14_cached_value;


		/// <summary>
		/// Passes "player" to the JsonGameMold base constructor; field initializers still run
		/// first, so home_realm, allianceUid and _toplist_position begin at -1.
		/// </summary>
		public PlayerMold() : base("player") { }

		/// <summary>
		/// Returns a blank instance rather than a copy. Only the -1 initializers are set, and every
		/// other field is left at its default. Use DoClone when the data must carry over.
		/// </summary>
		public override JsonGameMold CloneNew ()
		{
			return new PlayerMold ();
		}

		/// <summary>
		/// Builds a new PlayerMold and assigns fields one by one. Arrays, the notifications list
		/// and nested molds such as title or _alliance are reference types, so the copy points at
		/// the same objects: changing an element through the clone also changes the original.
		/// Scalar fields and strings are independent after the copy.
		/// </summary>
		protected override object DoClone()
		{
			PlayerMold player = new PlayerMold ();
			player.uid = uid;
			player.realm_uid = realm_uid;
			player.home_realm = home_realm;

			player.admin = admin;
			player.language = language;
			player.name = name;
			player.player_icon = player_icon;
			player.created_ts = created_ts;

			player.facebook_id = facebook_id;
			player.googleplay_id = googleplay_id;
			player.gamecenter_id = gamecenter_id;
			player.steam_id = steam_id;
			player.amazon_id = amazon_id;
			player.primary_swrve_id = primary_swrve_id;
			player.thirdparty_code = thirdparty_code;
			player.thirdparty_field =  thirdparty_field;
			player.thirdparty_value =  thirdparty_value;
			player.thirdparty_name =  thirdparty_name;
			player.thirdparty_linked =  thirdparty_linked;
			player.mailing_list = mailing_list;
			player.title = title;
			player.last_active_ts = last_active_ts;
			player.last_accessed_ts = last_accessed_ts;

			player.last_session_id = last_session_id;
			player.vip_points = vip_points;
			player.vip_complete_base = vip_complete_base;
			player.vip_expire_ts = vip_expire_ts;
			player.vip_levels = vip_levels;
			player.item_help_id = item_help_id;
			player.item_help_subtype = item_help_subtype;
			player.item_help_timestamp = item_help_timestamp;

			// private player fields
			player.bonus_daily_expire_ts = bonus_daily_expire_ts;
			player.bonus_daily_reward = bonus_daily_reward;
			player.last_bonus_daily_ts = last_bonus_daily_ts;
			player.last_daily_double = last_daily_double;
			player.last_daily_reward_ts = last_daily_reward_ts;
			player.last_free_spin_ts = last_free_spin_ts;
			player.next_period_ts = next_period_ts;
			player.high_spin_enabled = high_spin_enabled;
			player.periods_claimed = periods_claimed;
			player.next_period_type = next_period_type;

			player.last_admin_reward = last_admin_reward;
			player.purchase_xp = purchase_xp;
			player.sales = sales;
			player.purchase_levels = purchase_levels;
			player.purchasable_rewards = purchasable_rewards;

			// The fresh instance already holds -1, so a negative allianceUid is not copied. A
			// source value of -5, for example, comes out as -1, while 0 or 42 carry over
			// unchanged.
			if (allianceUid >= 0)
				player.allianceUid = allianceUid;
			player.alliance_rank = alliance_rank;
			player.alliance_join_ts = alliance_join_ts;
			player.shutdown_alliance_rank = shutdown_alliance_rank;

			player.friends = friends;
			player.challenge_contrib = challenge_contrib;
			player.weekly_positions = weekly_positions;
			player._zdm_code = _zdm_code;
			player.tutorials = tutorials;
			player.private_locations = private_locations;

			player.march_carriers = march_carriers;
			player.carrier_overflow = carrier_overflow;
			player.marches = marches;
			player.last_march_id = last_march_id;
			player.last_carrier_id = last_carrier_id;
			player.carrier_limit = carrier_limit;
			player.stationed_units = stationed_units;

			player.blocked_players = blocked_players;
			player.conversations = conversations;
			// Shared list: adding or removing a notification on either player changes both.
			player.notifications = notifications;
			player.caches = caches;

			player.daily_rewards = daily_rewards;
			player.period_rewards = period_rewards;
			player.epic_period_rewards = epic_period_rewards;
			player.spin_rewards = spin_rewards;
			player.high_spin_rewards = high_spin_rewards;

			player.missions = missions;
			player.objectives = objectives;
			player.daily_trials = daily_trials;
			player.counters = counters;
			player.buffs = buffs;

			player.currencies = currencies;
			player.cities = cities;
			player.items = items;
			player.devices = devices;
			player.research = research;
			player.claimed_news_rewards = claimed_news_rewards;

			player._network_power = _network_power;
			player._alliance = _alliance;
			player._alliance_tag = _alliance_tag;
			player._points = _points;
			player._heroes = _heroes;
			player._challenges = _challenges;
			player._online = _online;
			player._outposts = _outposts;

			player._hero_icon = _hero_icon;
			player._news = _news;
			player._news_rewards = _news_rewards;
			player._last_session_end_ts = _last_session_end_ts;
			player._vip_active = _vip_active;

			player._toplist_position = _toplist_position;
			player.toplist3_cached_value = toplist3_cached_value;
			player.toplist4_cached_value = toplist4_cached_value;
			player.toplist5_cached_value = toplist5_cached_value;
			player.toplist6_cached_value = toplist6_cached_value;
			player.toplist7_cached_value = toplist7_cached_value;
			player.toplist8_cached_value = toplist8_cached_value;
			player.toplist9_cached_value = toplist9_cached_value;
			player.toplist10_cached_value = toplist10_cached_value;
			player.toplist11_cached_value = toplist11_cached_value;
			player.toplist12_cached_value = toplist12_cached_value;
			player.toplist14_cached_value = toplist14_cached_value;
			return player;
		}

		/// <summary>
		/// Handles one key/value pair per call and assigns at most one field; keys with no case
		/// reach the default and are ignored. Scalars are converted with GetLong, GetInt,
		/// GetString, GetBoolean or direct casts. Object and array keys are handed to
		/// JsonDataExtensions together with moldManager and isMold.
		/// </summary>
		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			switch (key)
			{
			case "uid":
				// Like vip_points, last_march_id, carrier_limit, purchase_xp, last_session_id,
				// power, _points and _toplist_position, this uses the no-argument getter; most
				// other numeric keys pass false.
				uid = value.GetLong();
				break;
			case "realm":
				realm_uid = value.GetLong(false);
				break;
			case "home_realm":
				home_realm = value.GetLong(false);
				break;
			case "type":
				// parsed subtype
				break;
			case "admin":
				admin = value.GetBoolean();
				break;
			case "language":
				language = (string)value;
				break;
			case "name":
				// A null JsonData reference leaves the name null instead of being cast. The
				// identity string keys that follow use the same pattern.
				name = value != null ? (string)value : null;
				break;
			case "name_index":
				// translation of the name into an array index, ignored
				break;
			case "player_icon":
				player_icon = value.GetInt(false);
				break;
			case "created_ts":
				created_ts = value.GetLong(false);
				break;
			case "facebook_id":
				facebook_id = value != null ? (string)value : null;
				break;
			case "googleplay_id":
				googleplay_id = value != null ? (string)value : null;
				break;
			case "gamecenter_id":
				gamecenter_id = value != null ? (string)value : null;
				break;
			case "amazon_id":
				amazon_id = value != null ? (string)value : null;
				break;
			case "steam_id":
				steam_id = value != null ? (string)value : null;
				break;
			case "primary_swrve_id":
				primary_swrve_id = value != null ? (string)value : null;
				break;
			case "thirdparty_code":
				thirdparty_code = value != null ? (string)value : null;
				break;
			case "thirdparty_field":
				thirdparty_field = value != null ? (string)value : null;
				break;
			case "thirdparty_value":
				thirdparty_value = value != null ? (string)value : null;
				break;
			case "thirdparty_name":
				thirdparty_name = value != null ? (string)value : null;
				break;
			case "thirdparty_linked":
				thirdparty_linked = value.GetBoolean();
				break;
			case "mailing_list":
				mailing_list = value.GetBoolean();
				break;

			// Private player data
			case "currencies":
				// The array is only parsed when isMold is false, so the isMold passed here is
				// always false.
				if(!isMold)
					currencies = JsonDataExtensions.ParseBaseObjectArray<CurrencyMold>(value, moldManager, isMold);
				break;
			case "cities":
				// Unlike currencies, items and buffs, this array is parsed in both modes, with
				// isMold forwarded to each CityMold.
				cities = JsonDataExtensions.ParseBaseObjectArray<CityMold> (value, moldManager, isMold);
				break;
			case "items":
				if(!isMold)
					items = JsonDataExtensions.ParseBaseObjectArray<ItemMold> (value, moldManager, isMold);
				break;
			case "devices":
				devices = JsonDataExtensions.ParseBaseObjectArray<DeviceMold> (value, moldManager, isMold);
				break;
			case "research":
				research = JsonDataExtensions.ParseBaseObjectArray<ResearchMold> (value, moldManager, isMold);
				break;
			case "vip_levels":
				vip_levels = JsonDataExtensions.ParseBaseObjectArray<VipLevelMold>(value, moldManager, isMold);
				break;
			case "claimed_news_rewards":
				claimed_news_rewards = JsonDataExtensions.ParseBaseObjectArray<ClaimedNewsRewardMold>(value, moldManager, isMold);
				break;
			case "alliance":
				// Only the alliance id is taken from this key; the alliance object itself comes
				// from "_alliance".
				allianceUid = value.GetLong(false);
				break;
			case "alliance_rank":
				alliance_rank = JsonDataExtensions.ParseBaseObject<AllianceRankMold>(value, moldManager, isMold);
				break;
			case "alliance_join_ts":
				alliance_join_ts = value.GetLong(false);
				break;
			case "caches":
				caches = JsonDataExtensions.ParseBaseObjectArray<CacheMold>(value, moldManager, isMold);
				break;
			case "blocked_players":
				blocked_players = JsonDataExtensions.ParseBaseObjectArray<BlockedPlayerMold>(value, moldManager, isMold);
				break;
			case "conversations":
				
				conversations = JsonDataExtensions.ParseBaseObjectArray<ConversationMold>(value, moldManager, isMold);
				// The sort only runs when parsing produced an array; a null result leaves
				// conversations null.
				if(conversations != null)
				{
					// Ascending by created_ts, so timestamps 300, 100, 200 end up as 100, 200,
					// 300. Array.Sort is not stable, so conversations with equal created_ts may
					// come out in either order.
					Array.Sort(conversations, (a, b) => a.created_ts.CompareTo(b.created_ts));
				}
				break;
			case "notifications":
				// Produces a List rather than an array, which suits the notification list's own
				// consumers.
				notifications = Notification.ParseNotifications(value, true);
				break;
			case "last_notification_id":
				// Unread notifications count, ignore
				break;
			case "buffs":
				// Skipped when isMold is true, so buffs then keep whatever they held before this
				// key.
				if(!isMold) // private player data
					buffs = JsonDataExtensions.ParseBaseObjectArray<BuffMold>(value, moldManager, isMold);
				break;


			// private player data
			case "vip_points":
				vip_points = value.GetLong();
				break;
			case "vip_complete_base":
				// A direct LitJson cast rather than GetInt; the explicit int conversion expects
				// the JsonData to hold an int. The same applies to shutdown_alliance_rank,
				// periods_claimed, next_period_type and _outposts.
				vip_complete_base = (int) value;
				break;
			case "vip_expire_ts":
				vip_expire_ts = value.GetLong(false);
				break;
			case "item_help_id":
				item_help_id = value.GetLong(false);
				break;
			case "item_help_timestamp":
				item_help_timestamp = value.GetLong(false);
				break;
			case "item_help_subtype":
				item_help_subtype = value.GetString(false);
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
				// A direct bool cast, as with high_spin_enabled and _online, while admin,
				// thirdparty_linked, mailing_list and _vip_active go through GetBoolean.
				last_daily_double = (bool)value;
				break;
			case "daily_rewards":
				daily_rewards = JsonDataExtensions.ParseBaseObjectArray<RewardMold>(value, moldManager, isMold);
				break;
			case "period_rewards":
				period_rewards = JsonDataExtensions.ParseBaseObjectArray<RewardBracketMold>(value, moldManager, isMold);
				break;
			case "epic_period_rewards":
				epic_period_rewards = JsonDataExtensions.ParseBaseObjectArray<RewardBracketMold>(value, moldManager, isMold);
				break;
			case "spin_rewards":
				spin_rewards = JsonDataExtensions.ParseBaseObjectArray<RandomRewardMold>(value, moldManager, isMold);
				break;
			case "high_spin_rewards":
				high_spin_rewards = JsonDataExtensions.ParseBaseObjectArray<RandomRewardMold>(value, moldManager, isMold);
				break;
			case "counters":
				counters = JsonDataExtensions.ParseBaseObjectArray<CounterMold>(value, moldManager, isMold);
				break;
			case "missions":
				missions = JsonDataExtensions.ParseBaseObjectArray<MissionMold>(value, moldManager, isMold);
				break;
			case "objectives":
				objectives = JsonDataExtensions.ParseBaseObjectArray<ObjectiveMold>(value, moldManager, isMold);
				break;
			case "daily_trials":
				daily_trials = JsonDataExtensions.ParseBaseObjectArray<TrialMold>(value, moldManager, isMold);
				break;
			case "marches":
				marches = JsonDataExtensions.ParseBaseObjectArray<MarchMold>(value, moldManager, isMold);
				break;
			case "last_march_id":
				last_march_id = value.GetLong();
				break;
			case "last_carrier_id":
				last_carrier_id = value.GetLong(false);
				break;
			case "carrier_limit":
				carrier_limit = value.GetInt();
				break;
			case "carrier_overflow":
				// A single CarrierMold, parsed separately from the march_carriers array.
				carrier_overflow = JsonDataExtensions.ParseBaseObject<CarrierMold>(value, moldManager, isMold);
				break;
			case "_stationed_units":
				// The key differs from the field name by its leading underscore, so a key
				// "stationed_units" would fall through to default and be ignored.
				stationed_units = JsonDataExtensions.ParseBaseObjectArray<StationedUnitsMold>(value, moldManager, isMold);
				break;
			case "march_carriers":
				march_carriers = JsonDataExtensions.ParseBaseObjectArray<CarrierMold>(value, moldManager, isMold);
				break;
			case "tutorials":
				tutorials = JsonDataExtensions.ParseBaseObjectArray<TutorialMold>(value, moldManager, isMold);
				break;
			case "private_locations":
				private_locations = JsonDataExtensions.ParseBaseObjectArray<PrivateLocationMold>(value, moldManager, isMold);
				break;
			case "purchase_xp":
				purchase_xp = value.GetLong();
				break;
			case "sales":
				sales = JsonDataExtensions.ParseBaseObjectArray<SaleMold>(value, moldManager, isMold);
				break;
			case "challenge_contrib":
				challenge_contrib = JsonDataExtensions.ParseBaseObjectArray<ChallengeContribMold>(value, moldManager, isMold);
				break;
			case "purchase_levels":
				purchase_levels = JsonDataExtensions.ParseBaseObjectArray<PurchaseLevelMold>(value, moldManager, isMold);
				break;
			case "purchasable_rewards":
				purchasable_rewards = JsonDataExtensions.ParseBaseObjectArray<PurchasableRewardMold>(value, moldManager, isMold);
				break;
			case "shutdown_alliance_rank":
				shutdown_alliance_rank = (int) value;
				break;
			case "last_admin_reward":
				last_admin_reward = JsonDataExtensions.ParseBaseObject<RewardMold>(value, moldManager, isMold);
				break;
			case "last_daily_reward_ts":
				last_daily_reward_ts = value.GetLong(false);
				break;
			case "last_free_spin_ts":
				last_free_spin_ts = value.GetLong(false);
				break;
			case "last_session_id":
				last_session_id = value.GetLong();
				break;
			case "friends":
				friends = JsonDataExtensions.ParseBaseObjectArray<FriendMold>(value, moldManager, isMold);
				break;
			case "next_period_ts":
				next_period_ts = value.GetLong(false);
				break;
			case "high_spin_enabled":
				high_spin_enabled = (bool)value;
				break;
			case "periods_claimed":
				periods_claimed = (int)value;
				break;
			case "next_period_type":
				next_period_type = (int)value;
				break;

			// private and public player data
			case "title":
				title = JsonDataExtensions.ParseBaseObject<TitleMold>(value, moldManager, isMold);
				break;
			case "last_active_ts":
				last_active_ts = value.GetLong(false);
				break;
			case "last_accessed_ts":
				last_accessed_ts = value.GetLong(false);
				break;

			case "power":
				// Stored under _network_power; no key called "_network_power" is handled.
				_network_power = value.GetLong();
				break;
			case "_alliance":
				// Checks the value before parsing: a null reference or a non-object value sets
				// _alliance to null rather than calling ParseBaseObject.
				_alliance = value != null && value.IsObject ? JsonDataExtensions.ParseBaseObject<AllianceMold>(value, moldManager, isMold) : null;
				break;
			case "_heroes":
				_heroes = JsonDataExtensions.ParseBaseObjectArray<CapturedHeroesMold>(value, moldManager, isMold);
				break;
			case "_challenges":
				_challenges = JsonDataExtensions.ParseBaseObject<PlayerChallengesMold>(value, moldManager, isMold);
				break;
			case "_overwrites":
				_overwrites = JsonDataExtensions.ParseBaseObjectArray<OverwriteMold>(value, moldManager, isMold);
				break;
			case "_rallied_units":
				_rallied_units = JsonDataExtensions.ParseBaseObjectArray<RalliedUnitsMold>(value, moldManager, isMold);
				break;
			case "_online":
				_online = (bool)value;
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
				// The key is "hero_icon", but the field is _hero_icon.
				_hero_icon = value.GetInt(false);
				break;
			case "_news":
				_news = JsonDataExtensions.ParseBaseObjectArray<NewsMold>(value, moldManager, isMold);
				break;
			case "_news_rewards":
				_news_rewards = JsonDataExtensions.ParseBaseObjectArray<NewsRewardMold>(value, moldManager, isMold);
				break;
			case "_zdm_code":
				_zdm_code = value.GetString(false);
				break;
			case "last_session_end_ts":
			// Both spellings fall through to the same assignment, so either form in the payload
			// fills _last_session_end_ts.
			case "_last_session_end_ts":
				_last_session_end_ts = value.GetLong(false);
				break;
			case "_vip_active":
				_vip_active = value.GetBoolean();
				break;
			case "_toplist_position":
				// Replaces the -1 initial value; without this key the position stays -1.
				_toplist_position = value.GetInt();
				break;
			case "weekly_positions":
				weekly_positions = JsonDataExtensions.ParseBaseObjectArray<ToplistPositionMold>(value, moldManager, isMold);
				break;
			case "toplist3_cached_value":
				toplist3_cached_value = value.GetLong(false);
				break;
			case "toplist4_cached_value":
				toplist4_cached_value = value.GetLong(false);
				break;
			case "toplist5_cached_value":
				toplist5_cached_value = value.GetLong(false);
				break;
			case "toplist6_cached_value":
				// The only cached toplist value kept as a double; the others are read as long with
				// GetLong(false).
				toplist6_cached_value = value.GetDouble();
				break;
			case "toplist7_cached_value":
				toplist7_cached_value = value.GetLong(false);
				break;
			case "toplist8_cached_value":
				toplist8_cached_value = value.GetLong(false);
				break;
			case "toplist9_cached_value":
				toplist9_cached_value = value.GetLong(false);
				break;
			case "toplist10_cached_value":
				toplist10_cached_value = value.GetLong(false);
				break;
			case "toplist11_cached_value":
				toplist11_cached_value = value.GetLong(false);
				break;
			case "toplist12_cached_value":
				toplist12_cached_value = value.GetLong(false);
				break;
			case "toplist14_cached_value":
				toplist14_cached_value = value.GetLong(false);
				break;

			// Unhandled keys are dropped silently, so a new server field needs its own case here
			// and, if clones must keep it, a line in DoClone.
			default:
				break;
			}
		}

		/// <summary>
		/// Returns the field as stored: null when "name" was absent or arrived as a null reference.
		/// </summary>
		public string GetName()
		{
			return name;
		}
	}
}
