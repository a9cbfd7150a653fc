/*
 * Holds one player's state as built from a PlayerMold: currencies, inventory, buffs, cities,
 * marches, research, VIP status, reward tables, challenges, alliance membership, conversations and
 * notifications. The mold constructor first chains to a sizing constructor, which allocates each
 * list at the mold's array size and loads reward and VIP tables from the player data cache. Its
 * body then copies fields and lists, and finally derives the cached VIP levels and creates any
 * missing challenge contributions. A non-null controller marks the local player, and several
 * mutators fire PlayerEvents or grant rewards only while one is attached. CalculateStat sums a
 * stat from VIP level, alliance, structures, heroes, research and title, then applies buffs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Text.RegularExpressions;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Utils;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Prerequisite;
using MeltaTro.Analytics;
using MeltaTro.Utils;

using Object = UnityEngine.Object;

namespace MeltaTro.Data
{
	public class Player : GameData, INameable, IPlayer, IDisposable
	{
		/// <summary>
		/// Used by IsValidName. The lookahead limits the whole string to 3 to 16 characters. The
		/// body allows one run of non-whitespace, optionally followed by exactly one whitespace
		/// character and a second run. So "Red Fox" matches, while "Red  Fox" (two spaces), "A" and
		/// a trailing space fail.
		/// </summary>
		public const string NamePattern = @"^(?=.{3,16}$)\S+(\s\S+)?$";
		public const int ScoutDelayTimeSeconds = 10;

		public			 long							UniqueId { get; set; }
		public long CreatedTime { get; set; }

		public string Language { get; set; }
		
		public string FacebookId { get; set; }
		public string GooglePlayId { get; set; }
		public string GameCenterId { get; set; }
		public string SteamId { get; set; }
		public string AmazonId { get; set; }

		public string ThirdpartyName { get; set; }
		public string ThirdpartyValue { get; set; }
		public string ThirdpartyField { get; set; }
		public string ThirdpartyCode { get; set; }
		public bool ThirdPartyLinked { get; set; }

		public bool MailingList { get; set; }

		public Title Title { get; set; }
		public long HomeRealm { get; set; }
		/// <summary>
		/// Set in the constructor only when the mold's realm_uid is not negative.
		/// AddChallengePoints treats an empty realm id as not logged in yet and ignores all points.
		/// </summary>
		public readonly UniqueIdObject realmUID;

		public List<Friend> friends;
		public List<ToplistPosition> weeklyPositions;
		public List<Sale> sales;
		public List<PurchaseLevel> purchaseLevels;
		public List<ChallengeContrib> challengeContrib;
		public List<Tutorial> tutorials;
		public List<StationedUnits> stationedUnits;
		public List<BlockedPlayer> blockedPlayers;
		public List<Conversation> conversations;
		protected List<Notification> notifications;

		/// <summary>
		/// The object itself never changes. JoinAlliance sets its id, ExitAlliance resets it in
		/// place, and HasAlliance and the alignment checks read it.
		/// </summary>
		public readonly UniqueIdObject allianceUID;

		/// <summary>
		/// These tables come from the instance manager's player data cache, not from the mold, and
		/// are read-only here. Daily reward, reward bracket and VIP lookups all index into them.
		/// </summary>
		protected ReadOnlyCollection<Reward> dailyRewards;
		protected ReadOnlyCollection<RewardBracket> periodRewards;
		protected ReadOnlyCollection<RewardBracket> epicPeriodRewards;
		protected ReadOnlyCollection<RandomReward> spinRewards;
		protected ReadOnlyCollection<RandomReward> highSpinRewards;
		protected ReadOnlyCollection<VipLevel> vipLevels;
		protected List<Mission> missions;
		protected List<Objective> objectives;
		protected List<Counter> counters;

		/// <summary>
		/// Runs until the VIP expiry and then calls OnVipTimeExpired. SetVipExpireTime either
		/// extends it while it is running or replaces it once it has completed.
		/// </summary>
		private GenericTimer vipTimer;
		private long					vipPoints;
		private	long					vipExpireTime;
		/// <summary>
		/// Effective VIP level, which is 0 whenever VIP is inactive. displayVipLevel is the level
		/// earned by points, whatever the expiry. CacheVipLevel sets both together.
		/// </summary>
		private int						vipLevel;
		private int						displayVipLevel;
		/// <summary>
		/// Starts at zero; only SetPower, AddPower and SubtractPower change it. NetworkPower is a
		/// separate value copied once from the mold.
		/// </summary>
		private long power;

		public long LastActiveTime { get; set; }
		public long LastAccessedTime { get; set; }

		public long BonusDailyExpireTime { get; set; }
		public string BonusDailyReward { get; set; }
		public long LastBonusDailyTime { get; set; }
		public bool LastDailyDouble { get; set; }
		public int VipCompleteBase { get; set; }

		public long PurchaseXp { get; set; }

		public long LastMarchId { get; set; }

		public long VipExpireTime => vipExpireTime;
		public long LastDailyRewardTime { get; set; }

		private long lastFreeSpinTimeStamp;
		/// <summary>
		/// Every assignment fires the free-spin update event, including the one made during
		/// construction.
		/// </summary>
		public long LastFreeSpinTime 
		{
			get
			{
				return lastFreeSpinTimeStamp;
			}
			set
			{
				lastFreeSpinTimeStamp = value;
				PlayerEvents.FireFreeSpinUpdateEvent();
			}
		}

		public long NextPeriodTime { get; set; }
		public bool HighSpinEnabled { get; set; }
		public int PeriodsClaimed { get; set; }
		public int NextPeriodType { get; set; }

		/// <summary>
		/// Created in the sizing constructor and filled in the mold constructor through their own
		/// Add methods, not through CopyArrayToList.
		/// </summary>
		protected readonly	CurrencySet					currencySet;
		protected readonly	Inventory					inventory;
		protected			PlayerController			controller;
		protected readonly	BuffManager					buffManager;
		protected			List<City>					cities;
		protected			List<Device>				devices;
		protected			List<Research>				research;
		protected			List<March>					marches;
		protected			List<Carrier>				marchCarriers;
		protected			List<Cache>					caches;

		/// <summary>
		/// These network values are copied once from the mold; apart from the setters and the
		/// alliance, rally and hero methods below, nothing here changes them.
		/// </summary>
		private				long						_network_power;
		private				Alliance					_alliance;
		private				List<CapturedHeroes>		_heroes;
		private				List<RalliedUnits>			_rallied_units;
		private				PlayerChallenges			_challenges;
		private				bool						_online;
		private				int							_outposts;
		private				long						_points;
		private				string						_alliance_tag;
		private				int							_hero_icon;
		private				List<News>					_news;

		/// <summary>
		/// Public read-only fields assigned once in the mold constructor; the toplist cached values
		/// that follow are plain fields that can also be written later.
		/// </summary>
		public readonly string _zdm_code;
		public readonly long _last_session_end_ts;
		public readonly bool _vip_active;
		public readonly int _toplist_position;
		public long toplist3CachedValue;
		public long toplist4CachedValue;
		public long toplist5CachedValue;
		public double toplist6CachedValue;
		public long toplist7CachedValue;
		public long toplist8CachedValue;
		public long toplist9CachedValue;
		public long toplist10CachedValue;
		public long toplist11CachedValue;
		public long toplist12CachedValue;

		public AllianceRank AllianceRank { get; set; }
		public long AllianceJoinTime { get; set; }

		public string Name { get; set; }

		public Reward LastAdminReward { get; set; }
		public int ShutdownAllianceRank { get; set; }

		public CurrencySet CurrencySet => currencySet;
		public Inventory Inventory => inventory;

		public BuffManager BuffManager => buffManager;

		/// <summary>
		/// The old controller is detached before the new one is attached, so this setter never
		/// leaves two controllers pointing at the player. Assigning null only detaches, after which
		/// IsCurrentPlayer returns false.
		/// </summary>
		public PlayerController Controller
		{
			get => controller;

			set
			{
				if (controller != null)
				{
					controller.Detach();
				}

				controller = value;

				if (controller != null)
				{
					controller.Attach(this);
				}
			}
		}

		public long Power => power;

		public long NetworkPower => _network_power;

		public Alliance NetworkAlliance
		{
			get => _alliance;

			set => _alliance = value;
		}

		public List<CapturedHeroes> NetworkCapturedHeroes => _heroes;

		public List<RalliedUnits> NetworkRalliedUnits => _rallied_units;

		public PlayerChallenges NetworkChallenges => _challenges;

		public bool Online => _online;

		public int NumOutposts => _outposts;

		public long Points => _points;

		public long NextAllowedScoutTime { get; set; }

		public string AllianceTag => _alliance_tag;

		public int HeroIcon
		{
			get => _hero_icon;

			set => _hero_icon = value;
		}

		public List<News> News => _news;

		/// <summary>
		/// The setter recomputes both cached VIP levels before firing, so listeners read up-to-date
		/// levels. The event fires only when a controller is attached.
		/// </summary>
		public long VipPoints
		{
			get { return vipPoints; }
			set
			{
				vipPoints = value;
				CacheVipLevel();

				if (controller != null)
				{
					PlayerEvents.FireVipEvent(new VipEventArgs(VipEventType.VipPointsChanged));
				}
			}
		}

		/// <summary>
		/// A null mold gives a null player, so optional molds can be cast directly.
		/// </summary>
		public static explicit operator Player(PlayerMold mold)
		{
			return mold == null ? null : new Player(mold);
		}

		/// <summary>
		/// Sizing half of construction: it copies no values, it only allocates. Each list gets the
		/// mold's array length as its initial capacity, so filling them later seldom reallocates.
		/// </summary>
		public Player(PlayerMold mold, string type, string subtype)
			: base(type, subtype)
		{
			currencySet = new CurrencySet(mold.currencies.GetSafeArrayDimension(0));
			inventory = new Inventory(mold.items.GetSafeArrayDimension(0));
			buffManager = new BuffManager();
			cities = new List<City>(mold.cities.GetSafeArrayDimension(0));
			devices = new List<Device>(mold.devices.GetSafeArrayDimension(0));
			research = new List<Research>(mold.research.GetSafeArrayDimension(0));

			// The VIP and reward tables come from the game-wide instance manager, so
			// GameManager.Instance must already exist when a player is built.
			InstanceManager instanceManager = GameManager.Instance.InstanceManager;
			vipLevels = instanceManager.PlayerDataCache.GetVipLevels();
			dailyRewards = instanceManager.PlayerDataCache.GetDailyRewards();
			periodRewards = instanceManager.PlayerDataCache.GetPeriodRewards();
			epicPeriodRewards = instanceManager.PlayerDataCache.GetEpicPeriodRewards();
			spinRewards = instanceManager.PlayerDataCache.GetSpinRewards();
			highSpinRewards = instanceManager.PlayerDataCache.GetHighSpinRewards();

			missions = new List<Mission>(mold.missions.GetSafeArrayDimension(0));
			objectives = new List<Objective>(mold.objectives.GetSafeArrayDimension(0));
			counters = new List<Counter>(mold.counters.GetSafeArrayDimension(0));

			blockedPlayers = new List<BlockedPlayer>(mold.blocked_players.GetSafeArrayDimension(0));
			conversations = new List<Conversation>(mold.conversations.GetSafeArrayDimension(0));
			// The mold's notifications are a collection with a Count rather than an array, so
			// capacity is read differently here and a null collection gives capacity 0.
			notifications = new List<Notification>(mold.notifications != null ? mold.notifications.Count : 0);
			marches = new List<March>(mold.marches.GetSafeArrayDimension(0));
			stationedUnits = new List<StationedUnits>(mold.stationed_units.GetSafeArrayDimension(0));
			marchCarriers = new List<Carrier>(mold.march_carriers.GetSafeArrayDimension(0));
			tutorials = new List<Tutorial>(mold.tutorials.GetSafeArrayDimension(0));
			sales = new List<Sale>(mold.sales.GetSafeArrayDimension(0));
			purchaseLevels = new List<PurchaseLevel>(mold.purchase_levels.GetSafeArrayDimension(0));

			challengeContrib = new List<ChallengeContrib>(mold.challenge_contrib.GetSafeArrayDimension(0));
			caches = new List<Cache>(mold.caches.GetSafeArrayDimension(0));
			friends = new List<Friend>(mold.friends.GetSafeArrayDimension(0));
			weeklyPositions = new List<ToplistPosition>(mold.weekly_positions.GetSafeArrayDimension(0));

			// Both id objects start empty. The mold constructor fills them only for non-negative
			// mold ids.
			allianceUID = new UniqueIdObject();
			realmUID = new UniqueIdObject();

			// These three lists stay null unless the mold carries them. A null list later means
			// "none", which HasRalliedUnits and GetHeroCapturedByEnemy test for.
			if (mold._heroes != null) _heroes = new List<CapturedHeroes>();
			if (mold._news != null) _news = new List<News>();
			if (mold._rallied_units != null) _rallied_units = new List<RalliedUnits>();
		}

		/// <summary>
		/// Field-copy half of construction. Order matters for VIP: VipPoints is assigned before the
		/// expiry, so the level cached at that point treats VIP as inactive. The final
		/// CacheVipLevel call corrects this. No controller is attached yet, so controller-gated
		/// events stay silent here.
		/// </summary>
		public Player(PlayerMold player)
			: this(player, player.type, player.subtype)
		{
			UniqueId = player.uid;

			// A negative realm uid is read as "no realm", and realmUID stays empty, which blocks
			// challenge points.
			if (player.realm_uid >= 0)
			{
				realmUID.SetUniqueId(player.realm_uid);
			}

			Language = player.language;
			Name = player.name;
			VipPoints = player.vip_points;
			CreatedTime = player.created_ts;
			SteamId = player.steam_id;
			AmazonId = player.amazon_id;
			ThirdpartyName = player.thirdparty_name;
			ThirdpartyValue = player.thirdparty_value;
			ThirdpartyField = player.thirdparty_field;
			ThirdpartyCode = player.thirdparty_code;
			ThirdPartyLinked = player.thirdparty_linked;
			MailingList = player.mailing_list;
			Title = (Title)player.title;
			LastAdminReward = (Reward)player.last_admin_reward;
			ShutdownAllianceRank = player.shutdown_alliance_rank;
			HomeRealm = player.home_realm;

			CopyArrayToList(player.weekly_positions, weeklyPositions);

			LastActiveTime = player.last_active_ts;
			LastAccessedTime = player.last_accessed_ts;
			BonusDailyExpireTime = player.bonus_daily_expire_ts;
			BonusDailyReward = player.bonus_daily_reward;
			LastBonusDailyTime = player.last_bonus_daily_ts;
			LastDailyDouble = player.last_daily_double;
			PurchaseXp = player.purchase_xp;
			// Sales go through AddSale, so its platform filtering also applies to sales loaded
			// from the mold.
			CopyArrayToMethod<SaleMold, Sale>(player.sales, AddSale);
			CopyArrayToList(player.purchase_levels, purchaseLevels);
			CopyArrayToList(player.challenge_contrib, challengeContrib);
			_alliance_tag = player._alliance_tag;
			_points = player._points;
			VipCompleteBase = player.vip_complete_base;

			GooglePlayId = player.googleplay_id;
			GameCenterId = player.gamecenter_id;
			FacebookId = player.facebook_id;

			CopyArrayToList(player.tutorials, tutorials);
			CopyArrayToList(player.march_carriers, marchCarriers);

			// Restored so that NextMarchId continues from the last id the mold holds. Existing
			// marches keep their own ids through AddExistingMarch.
			LastMarchId = player.last_march_id;
			// AddExistingMarch only sets the owner; the march is neither renumbered nor started or
			// recalled.
			CopyArrayToMethod<MarchMold, March>(player.marches, AddExistingMarch);
			CopyArrayToList(player.stationed_units, stationedUnits);
			CopyArrayToList(player.blocked_players, blockedPlayers);
			CopyArrayToList(player.conversations, conversations);

			if (player.notifications != null)
			{
				notifications.AddRange(player.notifications);
			}

			// The VIP timer starts only when the stored expiry is still in the future. A past
			// expiry is just stored.
			SetVipExpireTime(player.vip_expire_ts);
			LastDailyRewardTime = player.last_daily_reward_ts;
			LastFreeSpinTime = player.last_free_spin_ts;
			NextPeriodTime = player.next_period_ts;
			HighSpinEnabled = player.high_spin_enabled;
			PeriodsClaimed = player.periods_claimed;
			NextPeriodType = player.next_period_type;

			// A negative alliance uid leaves the player without an alliance, as far as HasAlliance
			// is concerned.
			if (player.allianceUid >= 0)
			{
				allianceUID.SetUniqueId(player.allianceUid);
			}

			AllianceRank = (AllianceRank)player.alliance_rank;
			AllianceJoinTime = player.alliance_join_ts;

			CopyArrayToMethod<MissionMold, Mission>(player.missions, AddMission);
			CopyArrayToList(player.objectives, objectives);
			CopyArrayToList(player.counters, counters);

			currencySet.AddCurrencies(player.currencies);
			inventory.AddItems(player.items);
			buffManager.AddBuffs(player.buffs);
			// AddCity sets each city's owner to this player while adding it.
			CopyArrayToMethod<CityMold, City>(player.cities, AddCity);
			CopyArrayToList(player.devices, devices);
			CopyArrayToList(player.friends, friends);
			CopyArrayToList(player.research, research);
			CopyArrayToList(player.caches, caches);

			_network_power = player._network_power;
			_alliance = (Alliance)player._alliance;
			_online = player._online;
			_outposts = player._outposts;
			_challenges = (PlayerChallenges)player._challenges;
			_hero_icon = player._hero_icon;
			_zdm_code = player._zdm_code;
			_last_session_end_ts = player._last_session_end_ts;
			_vip_active = player._vip_active;
			_toplist_position = player._toplist_position;
			toplist3CachedValue = player.toplist3_cached_value;
			toplist4CachedValue = player.toplist4_cached_value;
			toplist5CachedValue = player.toplist5_cached_value;
			toplist6CachedValue = player.toplist6_cached_value;
			toplist7CachedValue = player.toplist7_cached_value;
			toplist8CachedValue = player.toplist8_cached_value;
			toplist9CachedValue = player.toplist9_cached_value;
			toplist10CachedValue = player.toplist10_cached_value;
			toplist11CachedValue = player.toplist11_cached_value;
			toplist12CachedValue = player.toplist12_cached_value;

			// The optional lists are filled only when the sizing constructor created them, that
			// is, when the mold carried them.
			if (_heroes != null) CopyArrayToList(player._heroes, _heroes);
			if (_news != null) CopyArrayToList(player._news, _news);
			if (_rallied_units != null) CopyArrayToList(player._rallied_units, _rallied_units);

			// Recomputes both VIP levels now that vip points and the expiry are both known.
			// InitChallenges must run after challengeContrib is copied (above) so that existing
			// contributions are found instead of duplicated.
			CacheVipLevel();
			InitChallenges();
		}

		/// <summary>
		/// Makes sure each active and future challenge has a contribution entry; a null challenge
		/// container skips both.
		/// </summary>
		private void InitChallenges()
		{
			if (_challenges != null)
			{
				InitChallengeList(_challenges.activeChallenges);
				InitChallengeList(_challenges.futureChallenges);
			}
		}

		/// <summary>
		/// Adds a new contribution only for challenges with none yet. A challenge listed twice gets
		/// one entry, because the second pass finds the first.
		/// </summary>
		private void InitChallengeList(List<Challenge> challenges)
		{
			if (challenges == null)
			{
				return;
			}

			for (int i = 0; i < challenges.Count; ++i)
			{
				Challenge challenge = challenges[i];
				ChallengeContrib contrib = GetChallengeContribution(challenge.UniqueId);

				if (contrib == null)
				{
					contrib = ChallengeContrib.Create(this, challenge);
					challengeContrib.Add(contrib);
				}
			}
		}

		private void AddMission(Mission mission)
		{
			missions.Add(mission);
		}

		/// <summary>
		/// Returns the smallest positive tag not used by any city. For tags {1, 3}, ns=1 is found
		/// and ns=2 is missing, so 2 is returned. For tags {1, 2}, the loop ends and cities.Count +
		/// 1 = 3 is returned. With n cities, a gap, if any, lies within 1..n.
		/// </summary>
		public int GetNextCityTag()
		{
			for (int ns = 1; ns <= cities.Count; ++ns)
			{
				if (!HasCityWithTag(ns))
				{
					return ns;
				}
			}

			return cities.Count + 1;
		}

		private bool HasCityWithTag(int tag)
		{
			for (int i = 0; i < cities.Count; ++i)
			{
				City city = cities[i];

				if (city.Tag == tag)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Counts outposts from the live city list, independently of NumOutposts, which is the
		/// mold's copied value.
		/// </summary>
		public int GetNumOutposts()
		{
			int count = 0;

			for (int i = 0; i < cities.Count; ++i)
			{
				City city = cities[i];

				if (city.IsOutpost())
				{
					++count;
				}
			}

			return count;
		}

		/// <summary>
		/// The owner is set before the city joins the list, so the city already points back at this
		/// player once it is in the list.
		/// </summary>
		public void AddCity(City city)
		{
			city.Owner = this;
			cities.Add(city);
		}

		public bool RemoveCity(City city)
		{
			return cities.Remove(city);
		}

		public void AddDevice(Device device)
		{
			devices.Add(device);
		}

		public void RemoveDevice(Device device)
		{
			devices.Remove(device);
		}

		/// <summary>
		/// Returns the first device flagged Active, or null if none is.
		/// </summary>
		public Device GetActiveDevice()
		{
			for (int i = 0; i < devices.Count; i++)
			{
				if (devices[i].Active)
				{
					return devices[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Always stores the value. Only a positive expiry that is now or later recaches levels,
		/// fires the event and drives the timer. A running timer is adjusted: with a duration of
		/// 600, now 1000 and a new expiry 2000, it becomes Adjust(2000, 600 + 1000 = 1600).
		/// Otherwise a new timer is made: expiry 1600 at now 1000 gives duration 600.
		/// </summary>
		public void SetVipExpireTime(long vipExpireTime)
		{
			this.vipExpireTime = vipExpireTime;
			
			if (vipExpireTime > 0 && vipExpireTime >= TimerManager.GetServerTimeSeconds())
			{
				CacheVipLevel();

				PlayerEvents.FireVipEvent(new VipEventArgs(VipEventType.VipTimeChanged));

				if (vipTimer != null && !vipTimer.IsCompleted())
				{
					vipTimer.Adjust(vipExpireTime, vipTimer.GetDuration() + (vipExpireTime - TimerManager.GetServerTimeSeconds()));
				}
				else
				{
					vipTimer = new GenericTimer(vipExpireTime, vipExpireTime - TimerManager.GetServerTimeSeconds());
					vipTimer.TimerCompleted += OnVipTimeExpired;
				}
			}
		}

		/// <summary>
		/// Drops the completed timer so the next SetVipExpireTime creates a fresh one. For the
		/// local player it zeroes only the effective vipLevel; displayVipLevel keeps the
		/// points-based value.
		/// </summary>
		private void OnVipTimeExpired(object sender, EventArgs e)
		{
			if(vipTimer != null && vipTimer.IsCompleted())
			{
				vipTimer = null;
			}

			if (controller != null)
			{
				vipLevel = 0;
				PlayerEvents.FireVipEvent(new VipEventArgs(VipEventType.VipTimeChanged));
			}
		}

		/// <summary>
		/// Zero is a silent no-op without an event; a negative amount is logged and ignored. No
		/// lower bound is applied, so power can go below zero.
		/// </summary>
		public void SubtractPower(long subtract)
		{
			if (subtract == 0)
			{
				return;
			}
			else if (subtract < 0)
			{
				LogUtils.LogWarning("Ignored subtract " + subtract + " power to the player.");
				return;
			}

			power -= subtract;
			PlayerEvents.FirePowerChangedEvent();
		}

		/// <summary>
		/// Uses the same guards as SubtractPower. When asked, the gain is credited to GainPower
		/// challenges: going from 500 to 800 adds 300 points.
		/// </summary>
		public void AddPower(long add, bool contributeToChallenge)
		{
			if (add == 0)
			{
				return;
			}
			else if (add < 0)
			{
				LogUtils.LogWarning("Ignored add " + add + " power to the player.");
				return;
			}

			long oldPower = power;
			power += add;

			if (power > oldPower && contributeToChallenge)
			{
				AddChallengePoints(ChallengePoint.GainPower, power - oldPower);
			}

			PlayerEvents.FirePowerChangedEvent();
		}

		/// <summary>
		/// Overwrites power without any sign check and without crediting challenges, then fires the
		/// change event.
		/// </summary>
		public void SetPower(long power)
		{
			this.power = power;
			PlayerEvents.FirePowerChangedEvent();
		}

		public void SetCapturedHeroes(List<CapturedHeroes> capturedHeroes)
		{
			this._heroes = capturedHeroes;
		}

		public void AddResearch(Research research)
		{
			this.research.Add(research);
		}

		public void AddObjective(Objective objective)
		{
			objectives.Add(objective);
		}

		public void RemoveResearch(Research research)
		{
			this.research.Remove(research);
		}

		/// <summary>
		/// The new conversation is added first, then the limit is checked. Eviction excludes the
		/// conversation just added, so it always survives.
		/// </summary>
		public void AddConversation(Conversation conversation)
		{
			conversations.Add(conversation);

			if (conversations.Count > PlayerUtils.GetConversationLimit())
			{
				RemoveLRUConversation(conversation);
			}
		}

		/// <summary>
		/// Starts with the first conversation as the candidate and replaces it with any
		/// conversation whose most recent message is older. With most recent times 50, 30 and 40,
		/// the one at 30 is removed. If the first conversation has no messages, nothing is removed
		/// and the list stays above the limit.
		/// </summary>
		private void RemoveLRUConversation(Conversation ignoreConversation)
		{
			Conversation oldestConversation = conversations[0];
			Message oldestMessage = oldestConversation.GetMostRecentMessage();

			if (oldestMessage == null)
			{
				LogUtils.LogWarning("RemoveLRUConversation(), Conversation has no messages!");
				return;
			}

			for (int i = 0; i < conversations.Count; ++i)
			{
				Conversation check = conversations[i];

				// Do not delete this conversation if it's being used.
				if (check == ignoreConversation)
				{
					continue;
				}

				Message mostRecent = check.GetMostRecentMessage();

				if (mostRecent == null)
				{
					// This can be a common occurrence since the pattern used is to start creating a conversation with an empty set of messages.
					// The messages are then added to the conversation as they are sent or replied to. Hence a conversation can exist at any given moment without
					// any messages loaded in the conversation.
					LogUtils.LogWarning("Conversation with [" + check.Target + "] has no messages!");
					continue;
				}
				else if (mostRecent.SentTime < oldestMessage.SentTime)
				{
					oldestConversation = check;
					oldestMessage = mostRecent;
				}
			}

			RemoveConversation(oldestConversation);
		}

		public void RemoveConversation(Conversation conversation)
		{
			conversations.Remove(conversation);
		}

		/// <summary>
		/// Uids of zero or less are treated as unset: a warning is logged and null returned,
		/// without searching.
		/// </summary>
		public City GetCity(long cityUid)
		{
			if (cityUid <= 0)
			{
				LogUtils.LogWarning("This is not a valid unique id, maybe it has not been set yet?");
				return null;
			}

			for (int i = 0; i < cities.Count; ++i)
			{
				City city = cities[i];

				if (city.UniqueIdObject.GetUniqueId() == cityUid)
				{
					return city;
				}
			}

			return null;
		}

		/// <summary>
		/// Same lookup as GetCity(long), but returns the list position, with -1 for an unset uid or
		/// no match.
		/// </summary>
		public int GetCityIndex(long cityUid)
		{
			if (cityUid <= 0)
			{
				LogUtils.LogWarning("This is not a valid unique id, maybe it has not been set yet?");
				return -1;
			}

			for (int i = 0; i < cities.Count; ++i)
			{
				City city = cities[i];

				if (city.UniqueIdObject.GetUniqueId() == cityUid)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Returns the first city at exactly these coordinates, or null.
		/// </summary>
		public City GetCity(int x, int y)
		{
			for (int i = 0; i < cities.Count; ++i)
			{
				City city = cities[i];

				if (city.X == x && city.Y == y)
				{
					return city;
				}
			}

			return null;
		}

		/// <summary>
		/// Looks the city up by subtype through the list's Get extension; GetHome uses the same
		/// lookup with the home subtype.
		/// </summary>
		public City GetCity(string subtype)
		{
			return cities.Get(subtype);
		}

		public City GetHome()
		{
			return cities.Get(City.HomeSubtype);
		}

		public bool HasCity(City city)
		{
			return cities.Contains(city);
		}

		/// <summary>
		/// Returns the player's own list, not a copy, so changes made through it change the player.
		/// </summary>
		public List<City> GetCities()
		{
			return cities;
		}
		
		/// <summary>
		/// Points earned above the current display level's threshold: 1500 points with a level
		/// threshold of 1000 gives 500.
		/// </summary>
		public long GetCurrentVipPoints()
		{
			return (vipPoints - GetCurrentDisplayVipLevel().PointsRequired);
		}

		/// <summary>
		/// The threshold of the level after the effective vipLevel. At the top of the table the
		/// lookup is null, and the current progress points are returned instead.
		/// </summary>
		public long GetNextVipPoints()
		{
			VipLevel nextVipLevel = GetVipLevelAt(vipLevel + 1);

			if (nextVipLevel == null)
			{
				return GetCurrentVipPoints();
			}

			return nextVipLevel.PointsRequired;
		}

		public VipLevel GetCurrentVipLevel()
		{
			return GetVipLevelAt(vipLevel);
		}

		public VipLevel GetCurrentDisplayVipLevel()
		{
			return GetVipLevelAt(displayVipLevel);
		}

		/// <summary>
		/// Bounds-checked: a missing table or an index outside it gives null instead of throwing.
		/// </summary>
		public VipLevel GetVipLevelAt(int index)
		{
			if (vipLevels == null || index < 0 || index >= vipLevels.Count)
			{
				return null;
			}

			return vipLevels[index];
		}

		/// <summary>
		/// Same bounds check as GetVipLevelAt, applied to the purchase level table.
		/// </summary>
		public PurchaseLevel GetPurchaseLevel(int index)
		{
			if (purchaseLevels == null || index < 0 || index >= purchaseLevels.Count)
			{
				return null;
			}

			return purchaseLevels[index];
		}

		/// <summary>
		/// Active while the expiry is at or after the current server time; an expiry equal to now
		/// still counts as active.
		/// </summary>
		public bool IsVipActive()
		{
			return (VipExpireTime >= TimerManager.GetServerTimeSeconds());
		}

		public bool IsVipExpired()
		{
			return !IsVipActive();
		}

		/// <summary>
		/// The consecutive-day counter counts only if the last daily reward was claimed on or after
		/// two midnights ago; otherwise the streak contributes 0. The result is base + streak ×
		/// bonus, capped: base 10, bonus 5 and streak 4 give 30, which a cap of 25 reduces to 25.
		/// GetCounter creates the streak counter if it is missing.
		/// </summary>
		public long GetPlayerVipNextDailyPoints()
		{
			Counter consecVipCounter = GetCounter(Counter.ConsecutiveVIPPoints);
			long twoMidnightsAgo = CommonTimeUtils.GetTwoMidnightsAgo();
			long consecVipPoints = (LastDailyRewardTime < twoMidnightsAgo) ? 0 : consecVipCounter.Quantity;
			long points = VipUtils.GetDailyVipPointsBase() + consecVipPoints * VipUtils.GetDailyVipPointsBonus();
			int cap = VipUtils.GetDailyVipPointsCap();
			
			if (points > cap)
			{
				points = cap;
			}
		
			return points;
		}	

		public void AddStationedUnits(StationedUnits station)
		{
			stationedUnits.Add(station);
		}

		/// <summary>
		/// Walks backwards so RemoveAt does not skip the next entry. Every station matching the
		/// player and position is removed, not just the first.
		/// </summary>
		public void RemoveStationedUnits(long playerUid, int x, int y)
		{
			for (int i = stationedUnits.Count - 1; i >= 0; --i)
			{
				StationedUnits station = stationedUnits[i];

				if (station.PlayerUid == playerUid && station.X == x && station.Y == y)
				{
					stationedUnits.RemoveAt(i);
				}
			}
		}

		public int GetVipLevel()
		{
			return vipLevel;
		}

		public int GetDisplayVipLevel()
		{
			return displayVipLevel;
		}

		/// <summary>
		/// Uses the points-based display level: with 10 table entries, display level 9 returns
		/// true.
		/// </summary>
		public bool IsAtMaxVipLevel()
		{
			if (displayVipLevel < vipLevels.Count - 1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		public IList<VipLevel> GetVipLevels()
		{
			return vipLevels;
		}

		/// <summary>
		/// Both levels must be refreshed together; the effective one depends on expiry and the
		/// display one does not.
		/// </summary>
		private void CacheVipLevel()
		{
			vipLevel = CalculateVipLevel(true);
			displayVipLevel = CalculateVipLevel(false);
		}

		/// <summary>
		/// Returns the highest index whose PointsRequired is at most vipPoints, starting from 0.
		/// With thresholds [0, 100, 500, 2000] and 700 points, the result is 2. The table need not
		/// be sorted, since a higher qualifying index always wins. With checkActive set and VIP
		/// inactive, the result is 0.
		/// </summary>
		protected int CalculateVipLevel(bool checkActive)
		{
			int newLevel = 0;

			if (!checkActive || IsVipActive())
			{
				for (int i = 0; i < vipLevels.Count; ++i)
				{
					VipLevel level = vipLevels[i];

					if (vipPoints >= level.PointsRequired && newLevel < i)
					{
						newLevel = i;
					}
				}
			}

			return newLevel;
		}

		/// <summary>
		/// Same highest-qualifying-index rule, applied to PurchaseXp against each level's
		/// XpRequired.
		/// </summary>
		public int CalculatePurchaseLevel()
		{
			int newLevel = 0;

			for (int i = 0; i < purchaseLevels.Count; ++i)
			{
				PurchaseLevel level = purchaseLevels[i];

				if (PurchaseXp >= level.XpRequired && newLevel < i)
				{
					newLevel = i;
				}
			}

			return newLevel;
		}

		/// <summary>
		/// A free spin is available when the last one predates CommonTimeUtils' yesterday-midnight
		/// mark.
		/// </summary>
		public bool HasFreeSpin()
		{
			return this.LastFreeSpinTime < CommonTimeUtils.GetMidnightYesterday();
		}

		public bool CanOpenDailyRewardPanel()
		{
			if (LastDailyRewardTime >= CommonTimeUtils.GetMidnightYesterday())
			{
				return false;
			}

			return true;
		}

		public bool CanOpenDailyBoosterPanel()
		{
			if (LastBonusDailyTime >= CommonTimeUtils.GetMidnightYesterday())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Blocked only when the reward was taken since the mark and the double has been used too.
		/// After a normal claim with LastDailyDouble false, this still returns true.
		/// </summary>
		public bool CanCollectDailyReward()
		{
			if (LastDailyRewardTime >= CommonTimeUtils.GetMidnightYesterday() &&
				LastDailyDouble)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Requires three things: no bonus taken since the mark, an offer expiring strictly after
		/// now, and a reward string.
		/// </summary>
		public bool CanCollectBonusReward()
		{
			if (LastBonusDailyTime >= CommonTimeUtils.GetMidnightYesterday())
			{
				return false;
			}

			if (BonusDailyExpireTime <= TimerManager.GetServerTimeSeconds() || BonusDailyReward == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// True once the next period time has been reached; an unset time of 0 is always reached.
		/// </summary>
		public bool CanCollectPeriodReward()
		{
			return NextPeriodTime <= TimerManager.GetServerTimeSeconds();
		}

		/// <summary>
		/// Relies on the player having a home city; the answer is whether that city reports any
		/// resource rewards.
		/// </summary>
		public bool CanCollectResourceRewards()
		{
			City home = GetHome();

			return !(home.GetResourceRewards() == null);
		}

		/// <summary>
		/// Uses the effective VIP level while VIP is active and level 0's entry otherwise. The
		/// allowance is VipCompleteBase plus that entry's seconds: base 300 plus bonus 600 finishes
		/// 850 remaining seconds instantly, but not 901.
		/// </summary>
		public bool CheckInstantFinish(long secondsRemaining)
		{
			int level = 0;

			if (!IsVipExpired())
			{
				level = GetVipLevel();
			}

			VipLevel currentLevel = GetVipLevelAt(level);
			int vipBonus = currentLevel != null ? currentLevel.InstantFinishSeconds : 0;
			return (VipCompleteBase + vipBonus) >= secondsRemaining;
		}

		public bool HasAlliance()
		{
			return allianceUID.HasUniqueId();
		}

		/// <summary>
		/// A rally counts as in progress if any city's highest-level situation room reports one, or
		/// if any march has rally intent.
		/// </summary>
		public bool HasRallyInProgress()
		{
			// Check the local cities situation room.
			for (int i = cities.Count, n = 0; n < i; ++n)
			{
				City city = cities[n];
				Structure situationRoom = city.GetHighestLevelStructureByBuildingType(StructureType.SituationRoom);

				if (situationRoom != null)
				{
					if (RallyUtils.IsRallyInProgress(situationRoom))
					{
						return true;
					}
				}
			}

			// Check our current marches.
			for (int i = marches.Count, n = 0; n < i; ++n)
			{
				March march = marches[n];

				if (march.Intent == MarchIntent.Rally)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// For marches that already exist, as when loading from the mold. The id and stage are kept
		/// as they are, and only the owner is set.
		/// </summary>
		public void AddExistingMarch(March march)
		{
			marches.Add(march);

			march.SetOwner(this);
		}

		/// <summary>
		/// The new march gets a fresh id from NextMarchId, which also advances LastMarchId, before
		/// the stage decides whether it is started or recalled.
		/// </summary>
		public void AddMarch(March march)
		{
			marches.Add(march);

			march.Id = NextMarchId();
			march.SetOwner(this);

			// Only Staging and Returning marches can be added. A Staging march is started and
			// a Returning one is recalled. Any other stage is logged and the march is kept in the
			// list without being started.
			if (march.Stage == MarchStage.Staging)
			{
				march.Start();
			}
			else if (march.Stage == MarchStage.Returning)
			{
				march.Recall();
			}
			else
			{
				LogUtils.LogError("March was added with a bad stage: " + march.Stage + " intent: " + march.Intent);
			}
		}

		public void RemoveMarch(March march)
		{
			marches.Remove(march);
		}

		/// <summary>
		/// Each sale is logged. The following checks pair five pack families, at tiers 5 and 6,
		/// with one platform string each. Such a sale is dropped unless the current platform is the
		/// paired one. Every other sale is kept.
		/// </summary>
		public void AddSale(Sale sale)
		{
			UnityEngine.Debug.Log("Purchase = " + sale.TargetPurchase);
			UnityEngine.Debug.Log("Platform = " + AnalyticsManager.platform);

			if (AnalyticsManager.platform != "android")
			{
				if (sale.TargetPurchase == "behemoth_pack_tier_5" ||
					sale.TargetPurchase == "behemoth_pack_tier_6")
				{
					return;
				}
			}

			if (AnalyticsManager.platform != "uwp")
			{
				if (sale.TargetPurchase == "hornet_pack_tier_5" ||
					sale.TargetPurchase == "hornet_pack_tier_6")
				{
					return;
				}
			}

			if (AnalyticsManager.platform != "facebook")
			{
				if (sale.TargetPurchase == "scorpion_pack_tier_5" ||
					sale.TargetPurchase == "scorpion_pack_tier_6")
				{
					return;
				}
			}

			if (AnalyticsManager.platform != "ios")
			{
				if (sale.TargetPurchase == "firefly_pack_tier_5" ||
					sale.TargetPurchase == "firefly_pack_tier_6")
				{
					return;
				}
			}

			if (AnalyticsManager.platform != "samsung")
			{
				if (sale.TargetPurchase == "falcon_pack_tier_5" ||
					sale.TargetPurchase == "falcon_pack_tier_6")
				{
					return;
				}
			}

			sales.Add(sale);
		}

		/// <summary>
		/// The list is null when there are no rallied units, so both null and empty count as none.
		/// </summary>
		public bool HasRalliedUnits()
		{
			return _rallied_units != null && _rallied_units.Count > 0;
		}

		/// <summary>
		/// Creates the list on demand. Every call adds a separate entry with a single unit group,
		/// even when the same player and destination already have one.
		/// </summary>
		public void AddRalliedUnits(long playerUid, int destinationX, int destinationY, UnitGroup unitGroup)
		{
			if (_rallied_units == null)
			{
				_rallied_units = new List<RalliedUnits>();
			}

			RalliedUnits ralliedUnits = new RalliedUnits("rallied_units", "rallied_units");
			ralliedUnits.Player = playerUid;
			ralliedUnits.X = destinationX;
			ralliedUnits.Y = destinationY;
			ralliedUnits.unitGroups = new List<UnitGroup>();
			ralliedUnits.unitGroups.Add(unitGroup);
			_rallied_units.Add(ralliedUnits);
		}

		/// <summary>
		/// Removes every entry from this player, walking backwards for safe RemoveAt. An emptied
		/// list is set back to null so that null keeps meaning "none".
		/// </summary>
		public void RemoveRalliedUnits(long playerUid)
		{
			if (_rallied_units == null)
			{
				return;
			}

			for (int i = _rallied_units.Count - 1; i >= 0; --i)
			{
				RalliedUnits ralliedUnits = _rallied_units[i];

				if (ralliedUnits.Player == playerUid)
				{
					_rallied_units.RemoveAt(i);
				}
			}

			if (_rallied_units.Count == 0)
			{
				_rallied_units = null;
			}
		}

		/// <summary>
		/// Same as the player overload, but matches by destination coordinates; it also resets an
		/// emptied list to null.
		/// </summary>
		public void RemoveRalliedUnits(int destinationX, int destinationY)
		{
			if (_rallied_units == null)
			{
				return;
			}

			for (int i = _rallied_units.Count - 1; i >= 0; --i)
			{
				RalliedUnits ralliedUnits = _rallied_units[i];

				if (ralliedUnits.X == destinationX && ralliedUnits.Y == destinationY)
				{
					_rallied_units.RemoveAt(i);
				}
			}

			if (_rallied_units.Count == 0)
			{
				_rallied_units = null;
			}
		}

		/// <summary>
		/// Pre-increment: with LastMarchId at 41, this stores and returns 42.
		/// </summary>
		public long NextMarchId()
		{
			return (++LastMarchId);
		}

		/// <summary>
		/// Cycles through the daily table by the dailies counter: with 7 rewards and a counter of
		/// 9, the index is 2. An empty table would make the modulo throw, so GetDailyReward checks
		/// for that first.
		/// </summary>
		public int GetDailyRewardIndex()
		{
			long dailies = GetCounterQuantity(Counter.Dailies);
			return (int)(dailies % dailyRewards.Count);
		}

		public Reward GetDailyReward()
		{
			if (dailyRewards.Count == 0)
			{
				return null;
			}

			return dailyRewards[GetDailyRewardIndex()];
		}

		public Reward GetDoubleDailyReward()
		{
			if (dailyRewards.Count == 0)
			{
				return null;
			}

			// Uses the previous day's index. The double modulo keeps it non-negative: with a
			// counter of 0, dailies is -1, -1 % 7 is -1, +7 is 6, and 6 % 7 is 6, the last reward.
			long dailies = GetCounterQuantity(Counter.Dailies) - 1;
			int index = (int)(((dailies % dailyRewards.Count) + dailyRewards.Count) % dailyRewards.Count);
			return dailyRewards[index];
		}

		public IList<Reward> GetDailyRewardList()
		{
			return dailyRewards;
		}

		public List<Sale> GetSaleData()
		{
			return sales;
		}

		/// <summary>
		///  Returns true if the player is the current local player of this player data.
		///  This is false for all other players.
		/// </summary>
		/// <returns>true if it is the current player.</returns>
		public bool IsCurrentPlayer()
		{
			return (controller != null);
		}

		/// <summary>
		///  True if the other player is friendly.
		/// </summary>
		/// <param name="player">the other player.</param>
		/// <returns>true if the other player is friendly.</returns>
		public bool IsFriendlyWith(Player player)
		{
			if (player == null)
			{
				return false;
			}

			// Is it me?
			if (UniqueId == player.UniqueId)
			{
				return true;
			}

			// Is it my alliance?
			if (HasAlliance() && player.HasAlliance() && allianceUID.GetUniqueId() == player.allianceUID.GetUniqueId())
			{
				return true;
			}

			return false;
		}

		/// <summary>
		///  Returns the alignment status of the other player.
		/// </summary>
		/// <param name="other">the other player.</param>
		/// <returns>the alignment status of the other player.</returns>
		public PlayerAlignmentType GetAlignmentWith(Player other)
		{
			if (other == null)
			{
				return PlayerAlignmentType.Enemy;
			}

			// Is it me?
			if (UniqueId == other.UniqueId)
			{
				return PlayerAlignmentType.Friendly;
			}

			// Are we both alliance members?
			if (HasAlliance() && other.HasAlliance())
			{
				// Is it my alliance?
				if (allianceUID.GetUniqueId() == other.allianceUID.GetUniqueId())
				{
					return PlayerAlignmentType.Friendly;
				}
				// Is it an allied alliance?
				else if (NetworkAlliance != null && NetworkAlliance.HasNapAlliance(other.allianceUID.GetUniqueId()))
				{
					return PlayerAlignmentType.NonAggression;
				}
			}

			return PlayerAlignmentType.Enemy;
		}

		/// <summary>
		///  Returns the alignment status of the other alliance.
		/// </summary>
		/// <param name="otherAllianceUniqueId">the other alliannce unique id.</param>
		/// <returns>the alignment status of the other player.</returns>
		public PlayerAlignmentType GetAlignmentWith(long otherAllianceUniqueId)
		{
			if (HasAlliance())
			{
				// Is it the same alliance?
				if (allianceUID.GetUniqueId() == otherAllianceUniqueId)
				{
					return PlayerAlignmentType.Friendly;
				}

				// Is this alliance allied?
				if (NetworkAlliance != null && NetworkAlliance.HasNapAlliance(otherAllianceUniqueId))
				{
					return PlayerAlignmentType.NonAggression;
				}
			}

			return PlayerAlignmentType.Enemy;
		}

		/// <summary>
		/// Reads the headquarters level of the home city, or 0 without one, so a home city must
		/// exist. The brackets are scanned to the end, so with overlapping ranges the last match
		/// wins. With no match, an error is logged and null returned.
		/// </summary>
		private IList<Reward> GetRewardBracket(IList<RewardBracket> brackets)
		{
			Structure headquarters = GetHome().GetStructureByBuildingType(StructureType.Headquarters);
			int headquartersLevel = headquarters != null ? headquarters.Level : 0;

			RewardBracket levelBracket = null;

			for (int i = 0; i < brackets.Count; i++)
			{
				RewardBracket bracket = brackets[i];

				if (headquartersLevel >= bracket.MinCoreLevel && headquartersLevel <= bracket.MaxCoreLevel)
				{
					levelBracket = bracket;
				}
			}

			if (levelBracket == null)
			{
				LogUtils.LogError("Unable to find the correct bracket for headquarter level: " + headquartersLevel);
				return null;
			}

			return levelBracket.rewards;
		}

		public IList<Reward> GetPeriodRewards()
		{
			return GetRewardBracket(periodRewards);
		}

		public IList<Reward> GetEpicPeriodRewards()
		{
			return GetRewardBracket(epicPeriodRewards);
		}

		/// <summary>
		/// Seconds until CommonTimeUtils' next midnight, clamped to 0 if that moment has passed.
		/// </summary>
		public long GetNextDailyRewardTime()
		{
			return Math.Max(CommonTimeUtils.GetMidnight() - TimerManager.GetServerTimeSeconds(), 0);
		}

		/// <summary>
		/// Read-only: a missing counter reads as 0 and is not created, unlike GetCounter.
		/// </summary>
		public long GetCounterQuantity(string counterSubtype)
		{
			Counter counter = counters.Get(counterSubtype);
			return (counter != null) ? counter.Quantity : 0;
		}

		/// <summary>
		/// Goes through GetCounter, so adjusting a counter that is missing but defined creates it
		/// first.
		/// </summary>
		public void AdjustCounter(string counterSubtype, long amount)
		{
			Counter counter = GetCounter(counterSubtype);

			if (counter != null)
			{
				counter.Add(amount);
			}
		}

		public bool HasCounter(string counterSubtype, out Counter counter)
		{
			counter = counters.Get(counterSubtype);
			return (counter != null);
		}

		/// <summary>
		/// Creates missing counters on demand with quantity 0 and stores them, so later reads see
		/// the stored counter. A null result means the subtype has no definition.
		/// </summary>
		public Counter GetCounter(string counterSubtype)
		{
			// Try to grab the existing counter and return it if it exists.
			Counter counter = counters.Get(counterSubtype);

			if (counter == null)
			{
				// See if there's a mold corresponding to this subtype, if not, then
				// this is an undefined counter.
				counter = Counter.CreateCounter(counterSubtype);

				if (counter == null)
				{
					LogUtils.LogError("Unable to create counter for: " + counterSubtype);
					return null;
				}

				counter.Quantity = 0;
				counters.Add(counter);
			}

			return counter;
		}
	
		public Carrier GetCarrier(long carrierId)
		{
			if (marchCarriers == null)
			{
				return null;
			}

			for (int i = 0; i < marchCarriers.Count; ++i)
			{
				Carrier carrier = marchCarriers[i];

				if (carrier.Id == carrierId)
				{
					return carrier;
				}
			}

			return null;
		}

		public long GetCurrencyLimit(CurrencyType currencyType)
		{
			return GetCurrencyLimit(EnumUtils.GetCurrencyKey(currencyType));
		}

		/// <summary>
		/// The limit is the sum of each city's own limit; a player without cities gets 0.
		/// </summary>
		public long GetCurrencyLimit(string currencySubtype)
		{
			long currencyLimit = 0;

			for (int i = 0; i < cities.Count; i++)
			{
				City city = cities[i];
				currencyLimit += city.GetCurrencyLimit(currencySubtype);
			}

			return currencyLimit;
		}

		/// <summary>
		/// Collects the heroes held in this player's containment structures across all cities.
		/// These are heroes this player holds, unlike _heroes, which GetHeroCapturedByEnemy reads.
		/// </summary>
		public List<Hero> GetCapturedHeroes()
		{
			List<Hero> heroes = new List<Hero>();

			for (int i = 0; i < cities.Count; ++i)
			{
				List<Hero> cityHeroes = GetCapturedHeroes(cities[i]);

				if (cityHeroes != null)
				{
					heroes.AddRange(cityHeroes);
				}
			}

			return heroes;
		}

		public List<Hero> GetCapturedHeroes(City city)
		{
			Structure containment = city.GetStructureByBuildingType(StructureType.Containment);

			if (containment != null)
			{
				return containment.GetHeroes();
			}

			return null;
		}

		/// <summary>
		/// Checks one city only: the primary hero structure first, then any medical bay.
		/// </summary>
		public HeroLocationType GetHeroLocationFromCity(City city)
		{
			Structure primaryStructure = city.GetPrimaryHeroStructure();
			if (primaryStructure != null)
			{
				List<Hero> heroes = primaryStructure.GetHeroes();
				if (heroes.Count > 0)
				{
					return HeroLocationType.PrimaryHeroStructure;
				}
			}

			List<Structure> structures = city.GetStructures();
			string hospitalSubtype = EnumUtils.GetStructureSubtype(StructureType.MedicalBay);
			for (int j = 0; j < structures.Count; j++)
			{
				Structure structure = structures[j];

				if (structure.Subtype.Equals(hospitalSubtype))
				{
					List<Hero> heroes = structure.GetHeroes();

					if (heroes.Count > 0)
					{
						return HeroLocationType.Hospital;
					}
				}
			}

			return HeroLocationType.NoHero;
		}

		/// <summary>
		/// Returns the first city whose primary hero structure holds a hero; this reads Heroes
		/// directly rather than GetHeroes.
		/// </summary>
		public City GetHeroCity()
		{
			for (int i = 0; i < cities.Count; ++i)
			{
				City city = cities[i];

				Structure primaryStructure = city.GetPrimaryHeroStructure();
				if (primaryStructure != null && primaryStructure.Heroes.Count > 0)
				{
					return city;
				}
			}

			return null;
		}

		/// <summary>
		/// Checks each city in turn (primary structure, then medical bays), then the marches. When
		/// nothing holds a hero, the result is NoHero if any city had a primary hero structure,
		/// else InvalidPlayer.
		/// </summary>
		public HeroLocationType GetHeroLocation()
		{
			bool containmentCenterFound = false;

			for (int i = 0; i < cities.Count; ++i)
			{
				City city = cities[i];

				Structure primaryStructure = city.GetPrimaryHeroStructure();
				if (primaryStructure != null)
				{
					containmentCenterFound = true;

					List<Hero> heroes = primaryStructure.GetHeroes();
					if (heroes.Count > 0)
					{
						return HeroLocationType.PrimaryHeroStructure;
					}
				}

				List<Structure> structures = city.GetStructures();
				string hospitalSubtype = EnumUtils.GetStructureSubtype(StructureType.MedicalBay);
				for (int j = 0; j < structures.Count; j++)
				{
					Structure structure = structures[j];

					if (structure.Subtype.Equals(hospitalSubtype))
					{
						List<Hero> heroes = structure.GetHeroes();

						if (heroes.Count > 0)
						{
							return HeroLocationType.Hospital;
						}
					}
				}
			}

			for (int i = 0; i < marches.Count; ++i)
			{
				March march = marches[i];

				if (march.HasHero())
				{
					return HeroLocationType.March;
				}
			}

			return containmentCenterFound ? HeroLocationType.NoHero : HeroLocationType.InvalidPlayer;
		}

		/// <summary>
		/// Returns the first march carrying a hero, whatever its stage.
		/// </summary>
		public March GetHeroMarch()
		{
			for (int i = 0; i < marches.Count; ++i)
			{
				March march = marches[i];

				if (march.HasHero())
				{
					return march;
				}
			}

			return null;
		}

		public bool IsHeroCaptured()
		{
			return GetHeroCapturedByEnemy() != null;
		}

		/// <summary>
		/// Only the first captured-heroes entry is consulted.
		/// </summary>
		public Hero GetHeroCapturedByEnemy()
		{
			if ((_heroes != null) && (_heroes.Count > 0))
			{
				CapturedHeroes capturedHeroes = _heroes[0];

				if (capturedHeroes != null)
				{
					return capturedHeroes.GetHero();
				}
			}

			return null;
		}

		/// <summary>
		/// Skips medical bays, so a hero in hospital is not returned here; cities are checked
		/// before marches.
		/// </summary>
		public Hero GetHeroAlive()
		{
			for (int i = 0; i < cities.Count; ++i)
			{
				City city = cities[i];

				Structure primaryStructure = city.GetPrimaryHeroStructure();
				if (primaryStructure != null)
				{
					List<Hero> heroes = primaryStructure.GetHeroes();
					if (heroes.Count > 0)
					{
						return heroes[0];
					}
				}
			}

			for (int i = 0; i < marches.Count; ++i)
			{
				March march = marches[i];

				if (march.HasHero())
				{
					return march.Hero;
				}
			}

			return null;
		}

		/// <summary>
		/// Like GetHeroAlive, but within each city a hospitalised hero is found before moving on to
		/// the next city.
		/// </summary>
		public Hero GetHero()
		{
			for (int i = 0; i < cities.Count; ++i)
			{
				City city = cities[i];

				Structure primaryStructure = city.GetPrimaryHeroStructure();
				if (primaryStructure != null)
				{
					List<Hero> heroes = primaryStructure.GetHeroes();
					if (heroes.Count > 0)
					{
						return heroes[0];
					}
				}

				Hero hero = FindHeroInHospital(city);

				if (hero != null)
				{
					return hero;
				}
			}

			for (int i = 0; i < marches.Count; ++i)
			{
				March march = marches[i];

				if (march.HasHero())
				{
					return march.Hero;
				}
			}

			return null;
		}

		public Hero FindHeroInHospital(City city)
		{
			List<Structure> structures = city.GetStructures();
			string hospitalSubtype = EnumUtils.GetStructureSubtype(StructureType.MedicalBay);
			for (int j = 0; j < structures.Count; j++)
			{
				Structure structure = structures[j];

				if (structure.Subtype.Equals(hospitalSubtype))
				{
					List<Hero> heroes = structure.GetHeroes();

					if (heroes.Count > 0)
					{
						return heroes[0];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns false only if some medical bay holds a hero. A player with no hero anywhere also
		/// gets true.
		/// </summary>
		public bool IsHeroAlive()
		{
			string hospitalSubtype = EnumUtils.GetStructureSubtype(StructureType.MedicalBay);

			for (int deviceIndex = 0; deviceIndex < cities.Count; deviceIndex++)
			{
				List<Structure> structures = cities[deviceIndex].GetStructures();

				for (int j = 0; j < structures.Count; j++)
				{
					Structure structure = structures[j];

					if (structure.Subtype.Equals(hospitalSubtype))
					{
						List<Hero> heroes = structure.GetHeroes();

						// hero is in hospital, so he cannot be alive
						if (heroes.Count > 0)
						{
							return false;
						}
					}
				}
			}

			// if we reach this point, it means our hero is not in hospital, probably
			// he is alive in our city
			return true;
		}
		/// <summary>
		/// The static helpers return null when there is no usable session, instead of throwing.
		/// </summary>
		public static Hero GetCurrentHero()
		{
			Player player = GetCurrentPlayer();
			return player != null ? player.GetHero() : null;
		}

		public static City GetCurrentHome()
		{
			Player player = GetCurrentPlayer();
			return player != null ? player.GetHome() : null;
		}

		/// <summary>
		/// Compares levels before and after the XP is added, and grants only the final level's
		/// reward. With thresholds [0, 100, 300], going from 50 to 450 XP moves from level 0 to 2,
		/// and level 1's reward is not granted. Grants happen only for the local player;
		/// non-positive XP is logged and ignored.
		/// </summary>
		public void AddPurchaseXp(long purchaseXp)
		{
			if (purchaseXp > 0)
			{
				int oldLevel = CalculatePurchaseLevel();

				PurchaseXp += purchaseXp;

				int newLevel = CalculatePurchaseLevel();

				if (newLevel > oldLevel)
				{
					PurchaseLevel purchaseLevel = GetPurchaseLevel(newLevel);

					if (purchaseLevel != null && purchaseLevel.Reward != null && controller != null)
					{
						controller.GrantReward(purchaseLevel.Reward, RewardSource.PurchaseLevelup);
					}
				}
			}
			else
			{
				LogUtils.LogError("Invalid purchase xp to add: " + purchaseXp);
			}
		}

		/// <summary>
		/// The modifier stat scales the amount first: 200 points with a modifier of 0.25 give 200 +
		/// floor(50) = 250. Levels are compared by points alone, ignoring expiry, and only the
		/// final level's reward and one level-up event are issued.
		/// </summary>
		public void AddVipPoints(long vipPoints)
		{
			if (vipPoints > 0)
			{
				Stat stat = CalculateStat("vip_point_modifier");
				double vbonus =  stat != null ? stat.CalculateValue() : 0;
				vipPoints += (long) Math.Floor(vipPoints * vbonus);
				
				int oldLevel = CalculateVipLevel(false);

				VipPoints += vipPoints;

				int newLevel = CalculateVipLevel(false);

				if (newLevel > oldLevel)
				{
					VipLevel vipLevel = GetVipLevelAt(newLevel);

					if (vipLevel.Reward != null)
					{
						controller.GrantReward(vipLevel.Reward, RewardSource.VipLevelup);
					}

					PlayerEvents.FireVipEvent(new VipEventArgs(VipEventType.VipLevelUp));
				}
			}
			else
			{
				LogUtils.LogError("Invalid vip points to add: " + vipPoints);
			}
		}

		/// <summary>
		/// Scales the duration by the modifier: 3600 with 0.5 gives 3600 + floor(1800) = 5400.
		/// Active VIP is extended from its current expiry, otherwise the time starts from now;
		/// non-positive durations do nothing.
		/// </summary>
		public void AddVipTime(int duration)
		{
			if (duration > 0)
			{
				Stat stat = CalculateStat("vip_time_modifier");
				double vbonus =  stat != null ? stat.CalculateValue() : 1;
				duration += (int) Math.Floor(duration * vbonus);
				
				if (IsVipActive())
				{
					SetVipExpireTime(VipExpireTime + duration);
				}
				else
				{
					SetVipExpireTime(TimerManager.GetServerTimeSeconds() + duration);
				}
			}
		}

		public double GetStatValue(string subtype)
		{
			Stat stat = CalculateStat(subtype);
			return stat != null ? stat.CalculateValue() : 0;
		}

		/// <summary>
		/// Builds the value in a fixed order: the mold's base, the effective VIP level, the
		/// alliance (only if already cached, with no lookup), structures in every city, heroes,
		/// research and title. Relative buffs come last, after every other source has been added.
		/// An undefined subtype logs and returns null.
		/// </summary>
		public Stat CalculateStat(string subtype)
		{
			StatMold baseMold = MoldManager.Get().GetMold<StatMold>(subtype);

			if (baseMold == null)
			{
				LogUtils.LogError("Stat " + subtype + " not defined for Player.");
				return null;
			}

			Stat stat = new Stat(baseMold);
			
			VipLevel vipLevel = GetCurrentVipLevel();
			stat.Add(vipLevel.GetStat(subtype));

			// Every matching stat found by the searches below is added into the same stat.
			SearchResult<Stat> searchResult = (objectFound) => stat.Add(objectFound);

			// Alliance
			if (HasAlliance())
			{
				AllianceContainer container = GetAllianceContainer(allianceUID.GetUniqueId());

				if (container.HasAllianceCached())
				{
					Alliance alliance = container.GetCachedAllianceWithoutLookup();
					stat.Add(alliance.GetStat(subtype));
				}
			}

			// Cities
			for (int i = 0; i < cities.Count; ++i)
			{
				City city = cities[i];

				city.GetStructures().FindStats<Structure>(searchResult, subtype);
			}

			CalculateHeroStats(searchResult, subtype);

			// Research
			research.FindStats<Research>(searchResult, subtype);
			
			if (Title != null) 
			{
				Stat titleStat = Title.GetStat(subtype);
				stat.Add(titleStat);
			}

			// Apply any relative buffs.
			buffManager.ApplyRelativeBuffs(stat);

			return stat;
		}

		/// <summary>
		/// Heroes count from primary hero structures in cities and from marches; heroes in medical
		/// bays add nothing.
		/// </summary>
		private void CalculateHeroStats(SearchResult<Stat> searchResult, string subtype)
		{
			for (int i = 0; i < cities.Count; ++i)
			{
				City city = cities[i];

				Structure structure = city.GetPrimaryHeroStructure();
				if (structure == null || !structure.HasHero())
				{
					continue;
				}

				List<Hero> heroes = structure.Heroes;

				for (int j = 0; j < heroes.Count; ++j)
				{
					Hero hero = heroes[j];
					CalculateHeroStat(searchResult, hero, subtype);
				}
			}

			for (int i = 0; i < marches.Count; ++i)
			{
				March march = marches[i];

				if (march == null || !march.HasHero())
				{
					continue;
				}

				Hero hero = march.Hero;
				CalculateHeroStat(searchResult, hero, subtype);
			}
		}

		/// <summary>
		/// One hero contributes its own stat, each skill's stat and each equipped item's stat.
		/// </summary>
		private void CalculateHeroStat(SearchResult<Stat> searchResult, Hero hero, string subtype)
		{
			if (hero == null)
			{
				return;
			}

			searchResult(hero.GetStat(subtype));

			List<HeroSkill> skillList = hero.GetSkills();
			skillList.FindStats(searchResult, subtype);

			List<Item> itemList = hero.equipped;
			itemList.FindStats(searchResult, subtype);
		}

		public BuffManager GetBuffManager()
		{
			return buffManager;
		}

		public List<Research> GetResearch()
		{
			return research;
		}

		public List<Friend> GetFriends()
		{
			return friends;
		}

		public List<Objective> GetObjectives()
		{
			return objectives;
		}

		public Objective GetObjective(string subtype)
		{
			return objectives.Get(subtype);
		}

		public IList<RandomReward> GetSpinRewards()
		{
			return spinRewards;
		}

		public IList<RandomReward> GetHighSpinRewards()
		{
			return highSpinRewards;
		}
	
		public List<Mission> GetMissions()
		{
			return missions;
		}

		/// <summary>
		/// Old mission timers are removed from TimerManager before the list is replaced, so they
		/// cannot fire for discarded missions. Each new mission is then resumed. Without a
		/// controller, only an error is logged.
		/// </summary>
		public void SetMissions(List<Mission> newMissions)
		{
			// Clean up old timers.
			for (int i = 0; i < missions.Count; ++i)
			{
				Mission mission = missions[i];

				if (mission.GetTimer() != null)
				{
					TimerManager.RemoveTimer(mission.GetTimer());
				}
			}

			missions = newMissions;

			for (int i = 0; i < missions.Count; ++i)
			{
				Mission mission = missions[i];
				mission.Resume();
			}

			if (controller != null)
			{
				controller.missionController.Refresh();
			}
			else
			{
				LogUtils.LogError("Mission refresh fired, but no controller set.");
			}
		}

		/// <summary>
		/// Only active challenges get new contributions here, and a null from Create is skipped.
		/// The reload event fires whether or not a controller is attached.
		/// </summary>
		public void SetChallenges(PlayerChallenges challenges)
		{
			_challenges = challenges;

			for (int i = 0; i < challenges.activeChallenges.Count; ++i)
			{
				Challenge challenge = challenges.activeChallenges[i];
				ChallengeContrib contrib = GetChallengeContribution(challenge.UniqueId);

				if (contrib == null)
				{
					ChallengeContrib newContrib = ChallengeContrib.Create(this, challenge);

					if (newContrib != null)
					{
						challengeContrib.Add(newContrib);
					}
				}
			}

			PlayerEvents.FireChallengeEvent(ChallengeEventArgs.CreateReloadedEvent());
		}

		/// <summary>
		/// Matches a contribution by challenge uid; the public GetChallengeContrib does the same
		/// from a Challenge.
		/// </summary>
		private ChallengeContrib GetChallengeContribution(long challengeUid)
		{
			for (int i = 0; i < challengeContrib.Count; ++i)
			{
				ChallengeContrib contribution = challengeContrib[i];

				if (contribution.Challenge == challengeUid)
				{
					return contribution;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the first march with this id, or null.
		/// </summary>
		public March GetMarch(long marchId)
		{
			for (int i = 0; i < marches.Count; ++i)
			{
				March march = marches[i];

				if (march.Id == marchId)
				{
					return march;
				}
			}

			return null;
		}

		public March GetRallyMarch()
		{
			for (int i = 0; i < marches.Count; ++i)
			{
				March march = marches[i];

				if (march.Intent == MarchIntent.Rally)
				{
					return march;
				}
			}

			return null;
		}

		/// <summary>
		/// Staging marches are excluded, so only marches already under way count as deployed.
		/// </summary>
		public March GetDeployedMarch(Hero hero)
		{
			for (int i = 0; i < marches.Count; ++i)
			{
				March march = marches[i];

				if (march.Stage != MarchStage.Staging && march.Hero != null && march.Hero.Equals(hero))
				{
					return march;
				}
			}

			return null;
		}
		public Hero GetDeployedHero()
		{
			for (int i = 0; i < marches.Count; ++i)
			{
				March march = marches[i];

				if (march.Stage != MarchStage.Staging && march.HasHero())
				{
					return march.Hero;
				}
			}

			return null;
		}

		public List<March> GetMarches()
		{
			return marches;
		}

		public List<Carrier> GetMarchCarriers()
		{
			return marchCarriers;
		}

		public List<Cache> GetCaches()
		{
			return caches;
		}

		public List<StationedUnits> GetStationedUnits()
		{
			return stationedUnits;
		}

		public List<Notification> GetNotifications()
		{
			return notifications;
		}

        public long GetUniqueId()
        {
            return UniqueId;
        }

        public string GetUserLanguage()
        {
            return Language;
        }

		/// <summary>
		/// Counts unread notifications of every type except alliance notifications.
		/// </summary>
		public int GetNotificationUnreadCount()
		{
			int count = 0;
			string allianceSubtype = EnumUtils.GetNotificationSubtype(NotificationType.Alliance);

			for (int i = notifications.Count, n = 0; n < i; ++n)
			{
				Notification notification = notifications[n];

				if (!notification.Read && !notification.Subtype.Equals(allianceSubtype))
				{
					++count;
				}
			}

			return count;
		}

		/// <summary>
		/// Counts unread notifications of one type, by mapping each notification's subtype back to
		/// its type.
		/// </summary>
		public int GetNotificationUnreadCount(NotificationType notificationType)
		{
			int count = 0;

			for (int i = 0; i < notifications.Count; ++i)
			{
				Notification notification = notifications[i];

				if (!notification.Read && EnumUtils.GetNotificationType(notification.Subtype) == notificationType)
				{
					++count;
				}
			}

			return count;
		}

		/// <summary>
		/// Returns null when there is no session or it has been disposed.
		/// </summary>
		public static Player GetCurrentPlayer()
		{
			IGameSession gameSession = GameManager.GetGameSessionHelper();

			if (gameSession == null || gameSession.IsDisposed)
			{
				return null;
			}

			return (Player) gameSession.GetPlayer();
		}

		/// <summary>
		/// Returns the player's display name, or null if the name is null.
		/// </summary>
		/// <returns></returns>
		public string GetDisplayName()
		{
			return GetDisplayName(Name);
		}

		/// <summary>
		/// Ids always get the prefix: 42 gives "Player#42".
		/// </summary>
		public static string GetDisplayName(long playerId)
		{
			return "Player#" + playerId;
		}

		/// <summary>
		/// Returns the name of the OTHER player.
		/// </summary>
		/// <returns>name of other player.</returns>
		public static string GetDisplayName(string name)
		{
			if (name == null)
			{
				return null;
			}

			// if the name is a number, then we need to prepend it with 'Player#' so that it doesn't appear
			// to be an actual number.
			return CommonTextUtils.IsNumeric(name) ? "Player#" + name : name;
		}

		public string GetName()
		{
			return Name;
		}

		public void JoinAlliance(Alliance alliance)
		{
			JoinAlliance(alliance, "member");
		}

		/// <summary>
		/// Records the alliance object, its uid, the rank built from the string and a join time of
		/// now, all in one step.
		/// </summary>
		public void JoinAlliance(Alliance alliance, string rank)
		{
			this._alliance = alliance;
			allianceUID.SetUniqueId(alliance.GetUniqueIdObject().GetUniqueId());
			this.AllianceRank = MeltaTro.Data.AllianceRank.Create(rank);
			AllianceJoinTime = TimerManager.GetServerTimeSeconds();
		}

		/// <summary>
		/// Order of the teardown: drop the alliance and its id, rank and join time, then return
		/// units, clear help requests and remove alliance-only contributions. After that comes the
		/// territory counter, which GetCounter creates if missing before it is reset, and finally
		/// unfinished interacting marches are recalled.
		/// </summary>
		public void ExitAlliance()
		{
			_alliance = null;

			if (allianceUID != null)
			{
				allianceUID.Reset();
			}
			else
			{
				LogUtils.LogError("Player.ExitAlliance() - allianceUID is null");
			}

			AllianceRank = null;
			AllianceJoinTime = 0;

			// Return all stationed units
			ReturnAndRecallStationedUnits();
			RetractAllianceHelpRequests();
			RetractAllianceChallengeContrib();

			Counter ATCCounter = GetCounter("alliance_territory_contested");
			ATCCounter.Reset();
			RecallInteractingMarches();
		}

		/// <summary>
		/// Keeps membership, help requests, the counter and marches. It only returns stationed
		/// units and drops contributions that require an alliance.
		/// </summary>
		public void RelocateAndKeepAlliance()
		{
			ReturnAndRecallStationedUnits();
			RetractAllianceChallengeContrib();
		}

		/// <summary>
		/// Only marches that are interacting and have not finished their stage are recalled.
		/// </summary>
		private void RecallInteractingMarches()
		{
			for (int i = 0; i < marches.Count; ++i) 
			{
				March march = marches[i];

				if (march.Stage == MarchStage.Interacting && !march.IsStageComplete())
				{
					march.Recall();
				}
			}
		}

		/// <summary>
		/// Only marches with hostile intent are affected: marching ones are recalled through
		/// RecallByPlayer(true), interacting unfinished ones through Recall.
		/// </summary>
		public void RecallHostileMarches()
		{
			for (int i = 0; i < marches.Count; ++i) 
			{
				March march = marches[i];

				if (MarchUtils.IsHostileIntent(march.Intent))    
				{
					if(march.Stage == MarchStage.Marching)
					{
						march.RecallByPlayer(true);
					}
					else if (march.Stage == MarchStage.Interacting && !march.IsStageComplete())
					{
						march.Recall();
					}
				}
			}
		}

		/// <summary>
		/// Clears the record of stationed units and empties the units held by every unit station
		/// structure in the player's cities.
		/// </summary>
		private void ReturnAndRecallStationedUnits()
		{
			stationedUnits.Clear();

			// Return all units from my stations and stop marches from others.
			for (int i = 0; i < cities.Count; ++i)
			{
				City city = cities[i];
				List<Structure> structures = city.GetStructures();

				// Return all units from units stations in my city.
				for (int j = 0; j < structures.Count; ++j)
				{
					Structure structure = structures[j];

					if (structure.IsUnitStation())
					{
						structure.Units.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Clears alliance help requests on every research, structure and production queue.
		/// </summary>
		private void RetractAllianceHelpRequests()
		{
			// # Remove assistants from researches
			for (int i = 0; i < research.Count; ++i)
			{
				Research research  = this.research[i];
				research.ClearAllianceHelpRequest();
			}

			// # Remove from structures and production
			for (int i = 0; i < cities.Count; ++i)
			{
				City city = cities[i];
				List<Structure> structures = city.GetStructures();

				for (int j = 0; j < structures.Count; j++)
				{
					Structure structure = structures[j];
					structure.ClearAllianceHelpRequest();
				}

				List<ProductionQueue> productionQueues = city.GetProductionQueues();

				for (int j = 0; j < productionQueues.Count; j++)
				{
					ProductionQueue productionQueue = productionQueues[j];
					productionQueue.ClearAllianceHelpRequest();
				}
			}
		}

		/// <summary>
		/// Walks backwards so RemoveAt is safe; one removal event fires per removed contribution,
		/// for the local player only.
		/// </summary>
		private void RetractAllianceChallengeContrib()
		{
			for (int i = challengeContrib.Count-1; i >= 0; --i)
			{
				ChallengeContrib contrib = challengeContrib[i];

				if (contrib.RequireAlliance)
				{
					challengeContrib.RemoveAt(i);

					if (controller != null)
					{
						PlayerEvents.FireChallengeEvent(ChallengeEventArgs.CreateContributionRemoveEvent(contrib));
					}
				}
			}
		}

		/// <summary>
		/// Prefers the network alliance and otherwise looks the alliance up through the session's
		/// alliance cache. Without an alliance, or without a session, it returns null.
		/// </summary>
		public Alliance RetrieveAlliance()
		{
			Alliance alliance = NetworkAlliance;

			if (alliance == null && HasAlliance())
			{
				AllianceContainer container = GetAllianceContainer(allianceUID.GetUniqueId());

				return container != null ? container.LookupAlliance() : null;
			}

			return alliance;
		}

		private static AllianceContainer GetAllianceContainer(long allianceUid)
		{
			GameSession gameSession = GameSession.GetCurrentSession();

			if (gameSession == null)
			{
				return null;
			}

			return gameSession.GetAllianceSystemCache().GetContainer(allianceUid);
		}

		//##################################################################################
		// Static Methods
		//##################################################################################

		public static bool IsValidName(string value)
		{
			if (String.IsNullOrEmpty(value))
			{
				return false;
			}
			if (StringUtils.ContainsControlCharacters(value))
			{
				return false;
			}
			if (!Regex.IsMatch(value, NamePattern))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// A linear search of the given player's block list by target uid.
		/// </summary>
		public static bool IsTargetBlocked(Player currentPlayer, long targetUid)
		{
			// If the current player has blocked the target (friend or enemy) block this action
			// Messages from blocked players are already filtered out at the system level, there is
			// no reason to send a message to the blocked state via the network.
			BlockedPlayer blocked = currentPlayer.blockedPlayers.Find(bp => bp.Target == targetUid);

			return blocked != null;
		}

		/// <summary>
		/// A null notification is logged and dropped; otherwise it is added and an added event
		/// fires.
		/// </summary>
		public void AddNotification(Notification notification)
		{
			if (notification == null)
			{
				LogUtils.LogError("Attempted to add null notification to the player");
			}
			else
			{
				notifications.Add(notification);
				PlayerEvents.FireNotificationEvent(NotificationEventArgs.CreateNotificationAdded(notification));
			}
		}

		public ChallengeContrib GetChallengeContrib(Challenge challenge)
		{
			for (int i = 0; i < challengeContrib.Count; ++i)
			{
				ChallengeContrib contrib = challengeContrib[i];

				if (contrib.Challenge == challenge.UniqueId)
				{
					return contrib;
				}
			}

			return null;
		}

		/// <summary>
		/// Ignored until a realm id is known. Contributions that require an alliance are skipped
		/// while the player has none. A direct source match adds the points as they are. Mega
		/// contributions accept any listed mega source, times its multiplier or 1: 100 points at
		/// multiplier 3 add 300.
		/// </summary>
		public void AddChallengePoints(ChallengePoint challengePoint, long points)
		{
			if (!realmUID.HasUniqueId())
			{
				return; // Has not logged in yet.
			}

			for (int i = 0; i < challengeContrib.Count; ++i)
			{
				ChallengeContrib contrib = challengeContrib[i];

				if (!contrib.RequireAlliance || HasAlliance())
				{
					// Matching point source.
					if (contrib.PointSource == challengePoint)
					{
						AddChallengePoints(contrib, points);
					}
					// Maybe this point source matches any of the mega sources?
					else if (contrib.PointSource == ChallengePoint.Mega)
					{
						
						int index = Array.IndexOf(Challenge.MegaPointSources, challengePoint);

						if (index == -1)
						{
							continue;
						}

						int mult = 1;

						if (Challenge.MegaPointMultiplier.ContainsKey(challengePoint))
						{
							mult = Challenge.MegaPointMultiplier[challengePoint];
						}

						AddChallengePoints(contrib, points * mult);
					}
				}
			}
		}

		/// <summary>
		/// With a challenge set present, inactive challenges are skipped; with none loaded, points
		/// are always added. The update event fires only for the local player and non-zero points.
		/// </summary>
		private void AddChallengePoints(ChallengeContrib contribution, long points)
		{
			if (_challenges != null && !_challenges.IsActiveChallenge(contribution.Challenge))
			{
				return;
			}

			contribution.AddPoints(points);

			if (controller != null && points != 0)
			{
				PlayerEvents.FireChallengeEvent(ChallengeEventArgs.CreateContributionUpdateEvent(contribution));
			}
		}

		/// <summary>
		/// Returns null when there is no current session; otherwise the container comes from the
		/// session's player cache.
		/// </summary>
		public static PlayerContainer GetContainer(long playerUid)
		{
			GameSession gameSession = GameSession.GetCurrentSession();

			if (gameSession == null)
			{
				return null;
			}

			return gameSession.GetPlayerCache().GetContainer(playerUid);
		}

		/// <summary>
		/// Reads the named constraint set from the "player" schema document. The as-cast gives null
		/// when the constraint is not a string constraint.
		/// </summary>
		public static LibJsonSchema.Constraints.StringConstraint GetConstraint(string name)
		{
			var cs = MoldManager.Get().GetSchema().GetDocument("player").GetConstraintSet(name);
			if (cs != null)
				return (cs.constraint as LibJsonSchema.Constraints.StringConstraint);
			else
				return null;
		}

        /// <summary>
        /// Disposes and drops the controller directly, after which IsCurrentPlayer returns false
        /// and controller-gated events stop.
        /// </summary>
        public void Dispose()
        {
            if(controller != null)
            {
                controller.Dispose();
                controller = null;
            }
        }
    }
}
