/*
 * Holds one player's client-side state and the rules that read it: profile fields, VIP points and
 * expiry, power, cities, marches, heroes, counters, stats, rewards, conversations, notifications
 * and alliance membership. A player is built from a PlayerMold in two steps. The three-argument
 * constructor sizes the lists and pulls the shared reward and VIP tables from the instance
 * manager's PlayerDataCache. The one-argument constructor then copies the mold's values and ends
 * by caching VIP levels and creating missing challenge contributions. Most lookups are linear
 * scans over the lists, and changes to VIP, power, missions, challenges and notifications are
 * announced through static PlayerController events; an attached PlayerController marks the local
 * player.
 */
using BelsaNex.ClientFramework.Core;
using BelsaNex.ClientFramework.FXSystem;
using BelsaNex.ClientFramework.Lang;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Prerequisite.Conditions;
using BelsaNex.ClientUnity.PresentationSystems.Unity.UserInfo;
using BelsaNex.ClientUnity.UI.InGame.Research;
using BelsaNex.ClientUnity.UI.Slots;
using BelsaNex.ClientUnity.Utils;
using LibJsonSchema;
using LibJsonSchema.Constraints;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Collections = System.Collections.Generic;
using System.Text.RegularExpressions;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
	public class Player : GameData
		, INameable
        , IPlayer
        , IDisposable
	{
		/// <summary>
		/// Created empty in the constructor and filled only when the mold carries a non-negative
		/// realm id; AddChallengePoints does nothing while it has no id.
		/// </summary>
		public readonly UniqueIdObject realmUID;
		public List<ToplistPosition> weeklyPositions;
		public List<Sale> sales;

        // Daily data
        protected ReadOnlyCollection<Reward> dailyRewards;
        /// <summary>
        /// Reward tables grouped by headquarters level; GetRewardBracket picks one group by the
        /// home city's Headquarters level.
        /// </summary>
        protected ReadOnlyCollection<RewardBracket> periodRewards;
		protected ReadOnlyCollection<RewardBracket> epicPeriodRewards;
		protected ReadOnlyCollection<RandomReward> spinRewards;
		protected ReadOnlyCollection<RandomReward> highSpinRewards;
		
		/// <summary>
		/// Ordered VIP table: the index is the VIP level, and PointsRequired of each entry is the
		/// threshold that CalculateVipLevel compares with vipPoints.
		/// </summary>
		protected ReadOnlyCollection<VipLevel> vipLevels;
        
        public List<PurchaseLevel> purchaseLevels;
		public List<ChallengeContrib> challengeContrib;
		public List<Tutorial> tutorials;

		protected List<Mission> missions;
		protected List<Objective> objectives;
		protected List<Counter> counters;
		public List<StationedUnits> stationedUnits;
		public List<BlockedPlayer> blockedPlayers;
		public List<Conversation> conversations;
		protected List<Notification> notifications;
		/// <summary>
		/// The object stays the same for the player's lifetime and only its id changes: it is set
		/// in the constructor and in JoinAlliance, and cleared by ExitAlliance. HasAlliance and the
		/// alignment checks read it.
		/// </summary>
		public readonly UniqueIdObject allianceUID;

		/// <summary>
		/// Single timer that fires OnVipTimeExpired at the VIP expiry; SetVipExpireTime adjusts it
		/// while it runs, so only one subscription exists at a time.
		/// </summary>
		private GenericTimer vipTimer;
		private long vipPoints;
		private long vipExpireTime;
		/// <summary>
		/// Changed only through SetPower, AddPower and SubtractPower, each of which fires the
		/// power-changed event.
		/// </summary>
		long power;

		/// <summary>
		/// vipLevel counts only while VIP time is active and drops to 0 otherwise; displayVipLevel
		/// is the level the points reach whether or not VIP is active. Both are recomputed together
		/// by CacheVipLevel.
		/// </summary>
		private int vipLevel;
		private int displayVipLevel;

		private long lastFreeSpinTimeStamp;

		protected readonly CurrencySet currencySet;
		protected readonly Inventory inventory;
		protected PlayerController controller;
		protected readonly BuffManager buffManager;
		protected List<Stat> stats;
		protected List<City> cities;
		protected List<Device> devices;
		protected List<Research> research;
		protected List<March> marches;
		protected List<Carrier> marchCarriers;
		protected List<Cache> caches;


		/// <summary>
		/// Underscore-prefixed fields are copied once from the mold's matching values at the end of
		/// the one-argument constructor; only some of them have setters or mutators afterwards.
		/// </summary>
		public readonly string _zdm_code;
		public readonly long _last_session_end_ts;
		public readonly bool _vip_active;
		public readonly int _toplist_position;
		private long _network_power;
		private Alliance _alliance;
		/// <summary>
		/// Stays null unless the mold supplied a list or SetCapturedHeroes assigns one, so readers
		/// must check for null.
		/// </summary>
		private List<CapturedHeroes> _heroes;
		/// <summary>
		/// Null means no rallied units: AddRalliedUnits creates the list on demand, and both
		/// RemoveRalliedUnits overloads set it back to null once it is emptied.
		/// </summary>
		private List<RalliedUnits> _rallied_units;
		private PlayerChallenges _challenges;
		private bool _online;
		private int _outposts;
		private long _points;
		private string _alliance_tag;
		private int _hero_icon;
		private List<News> _news;

		/// <summary>
		/// One or two runs of non-whitespace joined by a single whitespace character, 3 to 16
		/// characters in all. For example "Dark Knight" matches, while "Ab" (too short) and "a  b"
		/// (two spaces in a row) do not.
		/// </summary>
		public const string NamePattern = @"^(?=.{3,16}$)\S+(\s\S+)?$";
		public const int ScoutDelayTimeSeconds = 10;

		/// <summary>
		/// Allocates every collection with a capacity from GetSafeArrayDimension(0) of the matching
		/// mold array, then takes the shared reward and VIP tables from PlayerDataCache. It copies
		/// no values; the one-argument constructor chains here and fills the lists afterwards.
		/// </summary>
		public Player(PlayerMold mold, string type, string subtype)
			: base(type, subtype)
		{
            // The capacity only pre-sizes each list; its Count stays 0 until the CopyArrayTo calls
            // in the other constructor run.
            missions = new List<Mission>(mold.missions.GetSafeArrayDimension(0));
			objectives = new List<Objective>(mold.objectives.GetSafeArrayDimension(0));
			counters = new List<Counter>(mold.counters.GetSafeArrayDimension(0));
			blockedPlayers = new List<BlockedPlayer>(mold.blocked_players.GetSafeArrayDimension(0));
			conversations = new List<Conversation>(mold.conversations.GetSafeArrayDimension(0));
			// notifications is read through Count rather than GetSafeArrayDimension, so a null
			// mold list gives capacity 0.
			notifications = new List<Notification>(mold.notifications != null ? mold.notifications.Count : 0);
			marches = new List<March>(mold.marches.GetSafeArrayDimension(0));
			stationedUnits = new List<StationedUnits>(mold.stationed_units.GetSafeArrayDimension(0));
			marchCarriers = new List<Carrier>(mold.march_carriers.GetSafeArrayDimension(0));
			currencySet = new CurrencySet(mold.currencies.GetSafeArrayDimension(0));
			inventory = new Inventory(mold.items.GetSafeArrayDimension(0));
			buffManager = new BuffManager();
			stats = new List<Stat>(mold.stats.GetSafeArrayDimension(0));
			cities = new List<City>(mold.cities.GetSafeArrayDimension(0));
			devices = new List<Device>(mold.devices.GetSafeArrayDimension(0));
			research = new List<Research>(mold.research.GetSafeArrayDimension(0));
			tutorials = new List<Tutorial>(mold.tutorials.GetSafeArrayDimension(0));
			sales = new List<Sale>(mold.sales.GetSafeArrayDimension(0));
			purchaseLevels = new List<PurchaseLevel>(mold.purchase_levels.GetSafeArrayDimension(0));
			challengeContrib = new List<ChallengeContrib>(mold.challenge_contrib.GetSafeArrayDimension(0));
			caches = new List<Cache>(mold.caches.GetSafeArrayDimension(0));
			weeklyPositions = new List<ToplistPosition>(mold.weekly_positions.GetSafeArrayDimension(0));

			// Load daily reward data
			var instanceManager = (InstanceManager)GameManager.Instance.InstanceManager;
			vipLevels = instanceManager.PlayerDataCache.GetVipLevels();
			dailyRewards = instanceManager.PlayerDataCache.GetDailyRewards();
			periodRewards = instanceManager.PlayerDataCache.GetPeriodRewards();
			epicPeriodRewards = instanceManager.PlayerDataCache.GetEpicPeriodRewards();
			spinRewards = instanceManager.PlayerDataCache.GetSpinRewards();
			highSpinRewards = instanceManager.PlayerDataCache.GetHighSpinRewards();

			allianceUID = new UniqueIdObject();
			realmUID = new UniqueIdObject();

			// The list exists only when the mold had one, which is why the other constructor
			// guards each copy with a null check and why readers must handle null.
			if (mold._heroes != null)
			{
				_heroes = new List<CapturedHeroes>();
			}

			if (mold._news != null)
			{
				_news = new List<News>();
			}

			if (mold._rallied_units != null)
			{
				_rallied_units = new List<RalliedUnits>();
			}
		}

		/// <summary>
		/// Copies the mold's values into the fields, properties and lists. The assignment order
		/// matters: VipPoints is set before SetVipExpireTime, so the VIP level cached during that
		/// setter sees no active VIP time, and the final CacheVipLevel recomputes both levels with
		/// the real expiry.
		/// </summary>
		public Player(PlayerMold player)
			: this(player, player.type, player.subtype)
		{
			// Authentication
			UniqueId = player.uid;

			// Realm
			if (player.realm_uid >= 0)
			{
				realmUID.SetUniqueId(player.realm_uid);
			}

			// Profile traits
			Language = player.language;
			Name = player.name;
			// The setter runs CacheVipLevel at once; Controller is still null here, so no VIP
			// event is fired from it.
			VipPoints = player.vip_points;
			CreatedTime = player.created_ts;
			SteamId = player.steam_id;
			AmazonId = player.amazon_id;

			// Thirdparty trait
			ThirdpartyName = player.thirdparty_name;
			ThirdpartyValue = player.thirdparty_value;
			ThirdpartyField = player.thirdparty_field;
			ThirdpartyCode = player.thirdparty_code;
			ThirdPartyLinked = player.thirdparty_linked;
			MailingList = player.mailing_list;

			// Misc
			Title = (Title)player.title;
			HomeRealm = player.home_realm;
			// The copy appends to the list that the three-argument constructor pre-sized.
			CopyArrayToList(player.weekly_positions, weeklyPositions);
			LastActiveTime = player.last_active_ts;
			LastAccessedTime = player.last_accessed_ts;
			PrimarySwrveId = player.primary_swrve_id;
			BonusDailyExpireTime = player.bonus_daily_expire_ts;
			BonusDailyReward = player.bonus_daily_reward;
			LastBonusDailyTime = player.last_bonus_daily_ts;
			LastDailyDouble = player.last_daily_double;
			PurchaseXp = player.purchase_xp;
			CopyArrayToList(player.sales, sales);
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
			// LastMarchId is set before the marches are copied, and AddExistingMarch keeps each
			// march's existing id rather than calling NextMarchId.
			LastMarchId = player.last_march_id;
			// Each March built from the mold goes through AddExistingMarch, which also sets the
			// march's owner; this is why marches are not copied straight into the list.
			CopyArrayToMethod<MarchMold, March>(player.marches, AddExistingMarch);
			CopyArrayToList(player.stationed_units, stationedUnits);
			CopyArrayToList(player.blocked_players, blockedPlayers);
			CopyArrayToList(player.conversations, conversations);
			
			if (player.notifications != null)
			{
				notifications.AddRange(player.notifications);
			}

            // Calls CacheVipLevel and fires a VIP event when the expiry is still in the future; it
            // also starts the expiry timer.
            SetVipExpireTime(player.vip_expire_ts);
            LastDailyRewardTime = player.last_daily_reward_ts;
            // The LastFreeSpinTime setter fires the free-spin update event even during
            // construction.
            LastFreeSpinTime = player.last_free_spin_ts;
			NextPeriodTime = player.next_period_ts;
			HighSpinEnabled = player.high_spin_enabled;
			PeriodsClaimed = player.periods_claimed;
			NextPeriodType = player.next_period_type;

			// Alliance
			if (player.allianceUid >= 0)
			{
				allianceUID.SetUniqueId(player.allianceUid);
			}
			AllianceRank = (AllianceRank)player.alliance_rank;
			AllianceJoinTime = player.alliance_join_ts;

			// Missions are routed through AddMission rather than copied directly into the list.
			CopyArrayToMethod<MissionMold, Mission>(player.missions, AddMission);
			CopyArrayToList(player.objectives, objectives);
			CopyArrayToList(player.counters, counters);
            
            // The player's currency set
			currencySet.AddCurrencies(player.currencies);

			inventory.AddItems(player.items);
			buffManager.AddBuffs(player.buffs);

			// City and children
			CopyArrayToMethod<CityMold, City>(player.cities, AddCity);

			// Stats
			CopyArrayToList(player.stats, stats);
            
			// Devices
			CopyArrayToList(player.devices, devices);
			CopyArrayToList(player.research, research);
			CopyArrayToList(player.caches, caches);
			// Network data


			_network_power = player._network_power;
			// Casts the mold's condensed network values to their client types; a null value stays
			// null, and NetworkAlliance, NetworkChallenges and others may therefore be null.
			_alliance = (Alliance)player._alliance;
			_online = player._online;
			_outposts = player._outposts;
			_challenges = (PlayerChallenges)player._challenges;
			_hero_icon = player._hero_icon;
			_zdm_code = player._zdm_code;
			_last_session_end_ts = player._last_session_end_ts;
			_vip_active = player._vip_active;
			_toplist_position = player._toplist_position;

			if (_heroes != null)
			{
				CopyArrayToList(player._heroes, _heroes);
			}

			if (_news != null)
			{
				CopyArrayToList(player._news, _news);
			}

			if (_rallied_units != null)
			{
				CopyArrayToList(player._rallied_units, _rallied_units);
			}

			// Must follow both VipPoints and SetVipExpireTime so that vipLevel reflects active VIP
			// time.
			CacheVipLevel();
			// Runs last so that challengeContrib already holds the mold's contributions and only
			// missing ones get created.
			InitChallenges();
		}

        public long UniqueId
        {
            get;
            set;
        }

        public long CreatedTime
        {
            get;
            set;
        }

        public string Language
        {
            get;
            set;
        }

        public string FacebookId
        {
            get;
            set;
        }

        public string GooglePlayId
        {
            get;
            set;
        }

        public string GameCenterId
        {
            get;
            set;
        }

        public string SteamId
        {
            get;
            set;
        }

        public string AmazonId
        {
            get;
            set;
        }

        public string ThirdpartyName
        {
            get;
            set;
        }

        public string ThirdpartyValue
        {
            get;
            set;
        }

        public string ThirdpartyField
        {
            get;
            set;
        }

        public string ThirdpartyCode
        {
            get;
            set;
        }

        public bool ThirdPartyLinked
        {
            get;
            set;
        }

        public bool MailingList 
        {
            get;
            set;
        }

        public Title Title 
        {
            get;
            set;
        }

        public long HomeRealm
        {
            get;
            set;
        }
        
        public long LastActiveTime
        {
            get;
            set;
        }

        public long LastAccessedTime
        {
            get;
            set;
        }

        public string PrimarySwrveId
        {
            get;
            set;
        }

        public long BonusDailyExpireTime
        {
            get;
            set;
        }

        public string BonusDailyReward
        {
            get;
            set;
        }

        public long LastBonusDailyTime
        {
            get;
            set;
        }

        public bool LastDailyDouble
        {
            get;
            set;
        }

        public int VipCompleteBase
        {
            get;
            set;
        }

        public long PurchaseXp
        {
            get;
            set;
        }

        public long LastMarchId
        {
            get;
            set;
        }

        public long VipExpireTime
        {
            get
            {
                return this.vipExpireTime;
            }
        }

        public long LastDailyRewardTime
        {
            get;
            set;
        }

        /// <summary>
        /// Setting the value fires the free-spin update event every time, whether or not the value
        /// changed.
        /// </summary>
        public long LastFreeSpinTime
        {
            get
            {
                return this.lastFreeSpinTimeStamp;
            }
            set
            {
                this.lastFreeSpinTimeStamp = value;

                // Notify UI
                PlayerController.FireFreeSpinUpdateEvent();
            }
        }

		public long NextPeriodTime
		{
			get;
			set;
		}
		
		public bool HighSpinEnabled
		{
			get;
			set;
		}

		public int PeriodsClaimed
		{
			get;
			set;
		}
		
		public int NextPeriodType
		{
			get;
			set;
		}

        public AllianceRank AllianceRank
        {
            get;
            set;
        }

        public long AllianceJoinTime
        {
            get;
            set;
        }
			
		public string Name
		{
			get;
			set;
		}
	
		public CurrencySet CurrencySet
		{
			get 
			{
				return this.currencySet;
			}
		}

		public Inventory Inventory
		{
			get 
			{
				return this.inventory;
			}
		}

		public BuffManager BuffManager
		{
			get 
			{
				return this.buffManager;
			}
		}

		/// <summary>
		/// The old controller is detached before the new one is attached, so at most one controller
		/// is bound to this player. Assigning null detaches it, after which IsCurrentPlayer returns
		/// false.
		/// </summary>
		public PlayerController Controller
		{
			get
			{
				return this.controller; 
			}
			set
			{
				if (this.controller != null)
				{
					this.controller.Detach();					
				}
				
				this.controller = value;
				
				if (this.controller != null)
				{
					this.controller.Attach(this);	
				}							
			}
		}

		/// <summary>
		/// Adjusted only through SetPower, AddPower and SubtractPower.
		/// </summary>
		public long Power
		{
            get
            {
                return this.power;
            }
        }

        public long NetworkPower
        {
            get
            {
                return this._network_power;
            }
        }

        public Alliance NetworkAlliance
        {
            get
            {
                return this._alliance;
            }
            set
            {
                this._alliance = value;
            }
        }

        public List<CapturedHeroes> NetworkCapturedHeroes
        {
            get
            {
                return this._heroes;
            }
        }

        public List<RalliedUnits> NetworkRalliedUnits
        {
            get
            {
                return this._rallied_units;
            }
        }

        public PlayerChallenges NetworkChallenges
        {
            get
            {
                return this._challenges;
            }
        }
			
		public bool Online
		{
			get
			{
				return this._online;
			}
		}

		/// <summary>
		/// Returns the count received from the network. GetNumOutposts instead counts the outposts
		/// among the cities held locally.
		/// </summary>
		public int NumOutposts
		{
			get
			{
				return this._outposts;
			}
		}

		public long Points
		{
			get
			{
				return this._points;
			}
		}

		public string AllianceTag
		{
			get
			{
				return this._alliance_tag;
			}
		}

		public int HeroIcon
		{
			get
			{
				return this._hero_icon;
			}
            set
            {
                this._hero_icon = value;
            }
		}

		public List<News> News
		{
			get
			{
				return this._news;
			}
		}

		/// <summary>
		/// Setting the points recomputes both cached VIP levels; the VipPointsChanged event is
		/// fired only while a controller is attached.
		/// </summary>
		public long VipPoints
		{
			get
			{
				return this.vipPoints;
			}
			set
			{
				this.vipPoints = value;

				CacheVipLevel();

				if (Controller != null)
				{
					PlayerController.FireVipEvent(new VipEventArgs(VipEventType.VipPointsChanged));
				}
			}
		}

		public object GameObject { get; internal set; }
		public long NextAllowedScoutTime { get; set; }
        
        /// <summary>
        /// Creates missing contributions for both active and future challenges. SetChallenges
        /// instead covers only active ones.
        /// </summary>
        private void InitChallenges()
        {
            if (this._challenges != null)
            {
                InitChallengeList(this._challenges.activeChallenges);
                InitChallengeList(this._challenges.futureChallenges);
            }
        }

        /// <summary>
        /// A challenge already represented in challengeContrib by its UniqueId is left as it is, so
        /// running this twice adds no duplicates.
        /// </summary>
        private void InitChallengeList(List<Challenge> challenges)
        {
            if (challenges == null) 
            {
                return;
            }

            // For each challenge, we want to check to see if a contribution already exists for the player
            for (int i = 0; i < challenges.Count; i++) 
            {
                Challenge challenge = challenges[i];
                ChallengeContrib contribution = GetChallengeContribution(challenge.UniqueId);

                if (contribution == null) 
                {
                    contribution = ChallengeContrib.Create(this, challenge);

                    // Append it to the list
                    this.challengeContrib.Add(contribution);
                }
            }
        }

        private void AddMission(Mission mission)
        {
            this.missions.Add(mission);
        }

        /// <summary>
        /// Returns the smallest positive tag no city uses. With tags {1, 3}, tag 1 is taken and 2
        /// is free, so the result is 2; with tags {1, 2} every tag up to Count is taken, so the
        /// result is 3. Checking tags 1 to Count is enough because Count cities cannot use Count+1
        /// distinct tags.
        /// </summary>
        public int GetNextCityTag()
		{
			for (int tag = 1; tag <= this.cities.Count; tag++)
			{
				if (!HasCityWithTag(tag))
				{
					return tag;
				}
			}
			
			return this.cities.Count + 1;
		}
		
		private bool HasCityWithTag(int tag)
		{
			for (int i = 0; i < this.cities.Count; i++)
			{
				City city = this.cities[i];
				
				if (city.Tag == tag)
				{
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Counts from the local city list; NumOutposts instead returns the network value.
		/// </summary>
		public int GetNumOutposts()
		{
			int numOutposts = 0;
			
			for (int i = 0; i < this.cities.Count; i++)
			{
				City city = this.cities[i];
				
				if (city.IsOutpost())
				{
					numOutposts += 1;
				}
			}
			
			return numOutposts;
		}
		
		public void AddStat(Stat stat)
		{
			this.stats.Add(stat);
		}
		
		public bool RemoveStat(Stat stat)
		{
			return this.stats.Remove(stat);
		}
		
		/// <summary>
		/// Sets city.Owner before adding the city; adding a City to the list directly would leave
		/// its owner unset.
		/// </summary>
		public void AddCity(City city)
		{
			city.Owner = this;
			this.cities.Add(city);
		}
		
		public bool RemoveCity(City city)
		{
			return this.cities.Remove(city);
		}
		
		public void AddDevice(Device device)
		{
			this.devices.Add(device);
		}
		
		public void RemoveDevice(Device device)
		{
			this.devices.Remove(device);
		}
		
		/// <summary>
		/// Returns the first device flagged Active, or null when none is.
		/// </summary>
		public Device GetActiveDevice()
		{
			for (int i = 0; i < this.devices.Count; i++)
			{
				if (this.devices[i].Active)
				{
					return this.devices[i];
				}
			}
			
			return null;
		}
		
        /// <summary>
        /// Always stores the new expiry. Only a future expiry recomputes the VIP level, fires
        /// VipTimeChanged and schedules the expiry timer; a past or zero value just stores the
        /// time.
        /// </summary>
        public void SetVipExpireTime(long vipExpireTime)
        {
            this.vipExpireTime = vipExpireTime;
            
            // Handle VIP update
			if (vipExpireTime > 0 && vipExpireTime >= TimerManager.GetServerTimeSeconds())
            {
                // Re-calculate vip level
                CacheVipLevel();

                // Notify ourselves of the change
                PlayerController.FireVipEvent(new VipEventArgs(VipEventType.VipTimeChanged));

                // Set a timer to trigger a notification on expiration
				if (this.vipTimer != null && !vipTimer.IsCompleted())
				{
					this.vipTimer.Adjust(vipExpireTime, vipTimer.GetDuration() + (vipExpireTime - TimerManager.GetServerTimeSeconds()));
				}
				else
				{
					this.vipTimer = new GenericTimer(vipExpireTime, vipExpireTime - TimerManager.GetServerTimeSeconds());
				    this.vipTimer.TimerCompleted += OnVipTimeExpired;
				}
            }
        }
        
        /// <summary>
        /// Drops the completed timer so that the next SetVipExpireTime creates a fresh one. With a
        /// controller attached it zeroes vipLevel and notifies the UI; displayVipLevel is left
        /// unchanged.
        /// </summary>
        private void OnVipTimeExpired(object sender, System.EventArgs e)
		{
			if (this.vipTimer != null && this.vipTimer.IsCompleted())
			{
				this.vipTimer = null;
			}
			
            if (this.Controller != null)
            {
                // Invalidate VIP level
                vipLevel = 0;

                // Update UI
                PlayerController.FireVipEvent(new VipEventArgs(VipEventType.VipTimeChanged));
            }
        }
		
		/// <summary>
		/// Zero is a no-op and a negative amount is logged and ignored, so power only goes down
		/// through this method. It does not take away challenge points.
		/// </summary>
		public void SubtractPower(long subtract)
		{
			if (subtract == 0)
			{
				return;
			}
			
			if (subtract < 0)
			{
				LogUtils.LogWarning("Ignored subtract " + subtract + " power to the player.");
				return;
			}
			
			power -= subtract;
            PlayerController.FirePowerChangedEvent();
        }

		/// <summary>
		/// Zero and negative amounts are ignored, as in SubtractPower. When contributeToChallenge
		/// is set, the gain (power after the add minus oldPower) is credited as GainPower challenge
		/// points, and the power-changed event follows.
		/// </summary>
		public void AddPower(long add, bool contributeToChallenge)
		{
			if (add == 0)
			{
				return;
			}
			
			if (add < 0)
			{
				LogUtils.LogWarning("Ignored add " + add + " power to the player.");
				return;
			}

			long oldPower = power;
			power += add;
			
			if (power > oldPower && contributeToChallenge)
			{
				// Update challenges
				AddChallengePoints(ChallengePoint.GainPower, power - oldPower);
			}
			
			PlayerController.FirePowerChangedEvent();
		}
		
		/// <summary>
		/// Overwrites power directly and fires the event, without any challenge contribution or
		/// range check.
		/// </summary>
		public void SetPower(long power)
		{
			this.power = power;
			PlayerController.FirePowerChangedEvent();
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
			this.objectives.Add(objective);
		}
		
		public void RemoveResearch(Research research)
		{
			this.research.Remove(research);
		}
		
		/// <summary>
		/// Once the list grows past the limit from PlayerUtils, one conversation is evicted. The
		/// new one is passed along so that it is never the one removed.
		/// </summary>
		public void AddConversation(Conversation conversation)
		{
			this.conversations.Add(conversation);
			
			if (conversations.Count > PlayerUtils.GetConversationLimit())
			{
				RemoveLRUConversation(conversation);
			}
		}
		
		/// <summary>
		/// Picks the conversation whose most recent message is the oldest, skipping
		/// ignoreConversation. The candidate starts as the first entry; any other conversation with
		/// an older latest message replaces it, and so does any conversation when the candidate has
		/// no messages. Conversations with no messages are logged and never chosen inside the loop.
		/// </summary>
		private void RemoveLRUConversation(Conversation ignoreConversation)
		{
			Conversation lruConversation = conversations[0];
			Message mostRecentMessage = lruConversation.GetMostRecentMessage();
			
			for (int i = 0; i < this.conversations.Count; i++)
			{
				Conversation conversation = conversations[i];
				
				if (conversation == ignoreConversation)
				{
					continue;
				}
				
				Message message = conversation.GetMostRecentMessage();
				
				if (message == null)
				{
					LogUtils.LogWarning("Conversation with [" + conversation.Target + "] has no messages!");
					continue;
				}
				else if (mostRecentMessage == null || message.SentTime < mostRecentMessage.SentTime)
				{
					lruConversation = conversation;
					mostRecentMessage = message;
				}
			}
			
			RemoveConversation(lruConversation);
		}
		
		public void RemoveConversation(Conversation conversation)
		{
			this.conversations.Remove(conversation);
		}
		
		/// <summary>
		/// Ids of zero or less are rejected with a warning and give null; otherwise the first city
		/// whose unique id matches is returned.
		/// </summary>
		public City GetCity(long cityUid)
		{
			if (cityUid <= 0)
			{
				LogUtils.LogWarning("This is not a valid unique id, maybe it has not been set yet?");
				return null;
			}
			
			for (int i = 0; i < this.cities.Count; i++)
			{
				City city = this.cities[i];
				
				if (city.UniqueIdObject.GetUniqueId() == cityUid)
				{
					return city;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Same lookup as GetCity(long), but returns the list position, with -1 for an invalid id
		/// or no match.
		/// </summary>
		public int GetCityIndex(long cityUid)
		{
			if (cityUid <= 0)
			{
				LogUtils.LogWarning("This is not a valid unique id, maybe it has not been set yet?");
				return -1;
			}
			
			for (int i = 0; i < this.cities.Count; i++)
			{
				City city = this.cities[i];
				
				if (city.UniqueIdObject.GetUniqueId() == cityUid)
				{
					return i;
				}
			}
			
			return -1;
		}
		
		public City GetCity(int x, int y)
		{
			for (int i = 0; i < this.cities.Count; i++)
			{
				City city = this.cities[i];
				
				if (city.X == x && city.Y == y)
				{
					return city;
				}
			}
			
			return null;
		}
		
		public City GetCity(string subtype)
		{
			return this.cities.Get<City>(subtype);
		}
		
		/// <summary>
		/// Gets the Home city of the Player.
		/// </summary>
		/// <returns>
		/// Returns the Home city.
		/// </returns>
		public City GetHome()
		{
			return cities.Get<City>(City.HomeSubtype);
		}

		public bool HasCity(City city)
		{
			return this.cities.Contains(city);
		}
		
		public List<City> GetCities()
		{
			return this.cities;
		}
		
		/// <summary>
		/// Progress within the current display level: with thresholds [0, 100, 500] and 250 points
		/// the display level is 1, so the result is 250 - 100 = 150.
		/// </summary>
		public long GetCurrentVipPoints()
		{
			return vipPoints - GetCurrentDisplayVipLevel().PointsRequired;
		}
		
		/// <summary>
		/// Returns the threshold of the level after vipLevel. At the top of the table, where no
		/// next level exists, it falls back to GetCurrentVipPoints.
		/// </summary>
		public long GetNextVipPoints()
		{
			VipLevel nextLevel = GetVipLevelAt(vipLevel + 1);
			
			if (nextLevel == null)
			{
				return GetCurrentVipPoints();
			}
			
			return nextLevel.PointsRequired;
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
		/// Returns null for a null table or an index outside 0..Count-1, so callers can pass
		/// vipLevel + 1 without a bounds check.
		/// </summary>
		public VipLevel GetVipLevelAt(int index)
		{
			if (vipLevels == null || index < 0 || index >= vipLevels.Count)
			{
				return null;
			}
			
			return vipLevels[index];
		}

		public PurchaseLevel GetPurchaseLevel(int index)
		{
			if (purchaseLevels == null || index < 0 || index >= purchaseLevels.Count)
			{
				return null;
			}

			return purchaseLevels[index];
		}
		
		/// <summary>
		/// VIP counts as active up to and including the expiry second, since the comparison is
		/// &gt;=.
		/// </summary>
		public bool IsVipActive()
		{
			return this.VipExpireTime >= TimerManager.GetServerTimeSeconds();
		}
		
		public bool IsVipExpired()
		{
			return !IsVipActive();
		}

		/// <summary>
		/// A streak counter drives the daily VIP points. If the last daily claim was before two
		/// midnights ago the streak is broken and counts as 0. The result is base + streak * bonus,
		/// clamped to the cap; with base 10, bonus 5, a streak of 3 and cap 30 it is 10 + 15 = 25.
		/// </summary>
		public long GetPlayerVipNextDailyPoints()
		{
            // GetCounter creates the counter at 0 when it does not exist yet, so it is not null
            // here unless creation fails.
            Counter counter = GetCounter(Counter.ConsecutiveVIPPoints);
            long twoMidnightsAgo = CommonTimeUtils.GetTwoMidnightsAgo();

            // If last claim was two midnights ago, then streak has not been broken
            long prevPoints = (this.LastDailyRewardTime < twoMidnightsAgo) ? 0 : counter.Quantity;

            long dailyPoints = VipUtils.GetDailyVipPointsBase() + (prevPoints * VipUtils.GetDailyVipPointsBonus());
            int dailyPointsCap = VipUtils.GetDailyVipPointsCap();

            // Cap if over cap
            if (dailyPoints > dailyPointsCap)
            {
                dailyPoints = dailyPointsCap;
            }
            
            return dailyPoints;
        }
		
		public void AddStationedUnits(StationedUnits station)
		{
			this.stationedUnits.Add(station);
		}
		
		/// <summary>
		/// Walks backwards so that RemoveAt does not skip entries, and removes every station
		/// matching the player and coordinates, not just the first.
		/// </summary>
		public void RemoveStationedUnits(long playerUid, int x, int y)
		{
			for (int i = this.stationedUnits.Count - 1; i >= 0; i--)
			{
				StationedUnits station = this.stationedUnits[i];
				
				if (station.PlayerUid == playerUid && station.X == x && station.Y == y)
				{
					this.stationedUnits.RemoveAt(i);
				}
				
			}
		}

        public int GetVipLevel()
        {
            return this.vipLevel;
        }

        public int GetDisplayVipLevel()
        {
            return this.displayVipLevel;
        }

        /// <summary>
        /// Based on displayVipLevel: true once the points reach the last entry of the table,
        /// whether or not VIP time is active.
        /// </summary>
        public bool IsAtMaxVipLevel()
        {
            if (this.displayVipLevel < this.vipLevels.Count - 1)
            {
                return false;
            }

            return true;
        }

        public Collections.IList<VipLevel> GetVipLevels()
        {
            return this.vipLevels;
        }

        /// <summary>
        /// Both values must be recomputed together whenever vipPoints or the expiry changes,
        /// because readers mix them (GetNextVipPoints uses vipLevel, GetCurrentVipPoints uses
        /// displayVipLevel).
        /// </summary>
        private void CacheVipLevel()
        {
            this.vipLevel = CalculateVipLevel(true);
            this.displayVipLevel = CalculateVipLevel(false);
        }

        /// <summary>
        /// Returns the highest index whose PointsRequired the points meet, 0 by default. With
        /// thresholds [0, 100, 500] and 250 points, indexes 0 and 1 qualify, so 1. When checkActive
        /// is set and VIP is inactive it returns 0 without scanning.
        /// </summary>
        protected int CalculateVipLevel(bool checkActive)
        {
            int newVipLevel = 0;

            if (!checkActive || IsVipActive())
            {
                for (int i = 0; i < this.vipLevels.Count; i++)
                {
                    VipLevel level = this.vipLevels[i];
                    if (this.vipPoints >= level.PointsRequired && newVipLevel < i)
                    {
                        newVipLevel = i;
                    }
                }
            }

            return newVipLevel;
        }
		
		/// <summary>
		/// Same rule as CalculateVipLevel applied to PurchaseXp and XpRequired, without any active
		/// check.
		/// </summary>
		public int CalculatePurchaseLevel()
		{
			int newPurchaseLevel = 0;
			
			for (int i = 0; i < this.purchaseLevels.Count; i++)
			{
				PurchaseLevel level = this.purchaseLevels[i];
				if (this.PurchaseXp >= level.XpRequired && newPurchaseLevel < i)
				{
					newPurchaseLevel = i;
				}
			}

			return newPurchaseLevel;
		}

		/// <summary>
		/// A spin at any time since yesterday's midnight counts as used; only one strictly earlier
		/// than that leaves a free spin.
		/// </summary>
		public bool HasFreeSpin()
		{
			// Strictly less than because this is yesterday's midnight
			return LastFreeSpinTime < CommonTimeUtils.GetMidnightYesterday();
		}

		public bool CanOpenDailyRewardPanel()
		{
			// We determine this by checking when the player last requested information about daily rewards
			if (LastDailyRewardTime >= CommonTimeUtils.GetMidnightYesterday())
			{
				return false;
			}
            
			return true;
		}

		public bool CanOpenDailyBoosterPanel()
		{
			// We determine this by checking when the player last requested information about daily rewards
			if (LastBonusDailyTime >= CommonTimeUtils.GetMidnightYesterday())
			{
				return false;
			}
            
			return true;
		}

		/// <summary>
		/// Blocked only when a reward was already claimed since yesterday's midnight and that claim
		/// was doubled; a single claim in the same window still allows collecting again.
		/// </summary>
		public bool CanCollectDailyReward()
		{
			if (LastDailyRewardTime >= CommonTimeUtils.GetMidnightYesterday() && LastDailyDouble)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Needs no bonus claim since yesterday's midnight, a bonus that has not expired, and a
		/// non-null reward.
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

		public bool CanCollectPeriodReward()
		{
			return NextPeriodTime <= TimerManager.GetServerTimeSeconds();
		}

		/// <summary>
		/// Relies on GetHome returning a city; a player without a home city would fail here.
		/// </summary>
		public bool CanCollectResourceRewards()
		{
			var playerHome = this.GetHome();
			ResourceReward resourceReward = playerHome.GetResourceRewards();

			return resourceReward != null;
		}

		/// <summary>
		/// Finishing is instant when VipCompleteBase plus the VIP level's InstantFinishSeconds
		/// covers the remaining time. With a base of 300, a level giving 600 and 800 seconds left,
		/// 900 &gt;= 800 gives true. Expired VIP uses the level-0 entry.
		/// </summary>
		public bool CheckInstantFinish(long secondsRemaining)
		{
			int playerVipLevel = 0;
			
			if (!IsVipExpired())
			{
				playerVipLevel = GetVipLevel();
			}
			
			VipLevel vipLevel = GetVipLevelAt(playerVipLevel);
			int instantFinishInSeconds = vipLevel != null ? vipLevel.InstantFinishSeconds : 0;
			
			return VipCompleteBase + instantFinishInSeconds >= secondsRemaining;
		}

		public bool HasAlliance()
		{
			return allianceUID.HasUniqueId();
		}

		/// <summary>
		/// A rally is in progress when any city's highest-level SituationRoom reports one, or when
		/// any march has Rally intent.
		/// </summary>
		public bool HasRallyInProgress()
		{
			for (int cityIndex = cities.Count, i = 0; i < cityIndex; i++)
			{
				City city = cities[i];
				Structure sitRoom = city.GetHighestLevelStructureByBuildingType(StructureType.SituationRoom);

				if (sitRoom != null && RallyUtils.IsRallyInProgress(sitRoom))
				{
					return true;
				}
			}

			for (int marchIndex = marches.Count, i = 0; i < marchIndex; i++)
			{
				March march = marches[i];

				if (march.Intent == MarchIntent.Rally)
				{
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Used when loading: keeps the march's stored id and stage and does not start it.
		/// </summary>
		public void AddExistingMarch(March march)
		{
			this.marches.Add(march);
			march.SetOwner(this);
		}
		
		/// <summary>
		/// Gives the march a fresh id from NextMarchId, then starts a New march or recalls a
		/// Returning one. Any other stage is logged as an error, but the march stays in the list.
		/// </summary>
		public void AddMarch(March march)
		{
			this.marches.Add(march);
			march.Id = NextMarchId();
			march.SetOwner(this);

			if (march.Stage == MarchStage.New)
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
			this.marches.Remove(march);
		}

		public bool HasRalliedUnits()
		{
			return _rallied_units != null && _rallied_units.Count > 0;
		}
		
		public void AddRalliedUnits(long playerUid, int destinationX, int destinationY, UnitGroup unitGroup)
		{
			// Make sure the list is not null
			if (this._rallied_units == null)
			{
				this._rallied_units = new List<RalliedUnits>();
			}

			// Add the rallied units data to the _rallied_units list
			RalliedUnits ralliedUnits = new RalliedUnits("rallied_units", "rallied_units");
			ralliedUnits.Player = playerUid;
			ralliedUnits.X = destinationX;
			ralliedUnits.Y = destinationY;
			ralliedUnits.unitGroups = new List<UnitGroup>();
			ralliedUnits.unitGroups.Add(unitGroup);

			// Add the rallied units into the rallied units list
			this._rallied_units.Add(ralliedUnits);
		}

		public void RemoveRalliedUnits(long playerUid)
		{
			if (this._rallied_units == null)
			{
				return;
			}

			for (int i = this._rallied_units.Count - 1; i >= 0; i--)
			{
				RalliedUnits rallied_units_data = this._rallied_units[i];

				if (rallied_units_data.Player == playerUid)
				{
					this._rallied_units.RemoveAt(i);
				}
			}

			// An emptied list is set back to null so that HasRalliedUnits and the null checks
			// treat it as having no rallied units.
			if (this._rallied_units.Count == 0)
			{
				this._rallied_units = null;
			}
		}

		public void RemoveRalliedUnits(int destinationX, int destinationY)
		{
			if (this._rallied_units == null)
			{
				return;
			}

			for (int i = this._rallied_units.Count - 1; i >= 0; i--)
			{
				RalliedUnits rallied_units_data = this._rallied_units[i];

				if (rallied_units_data.X == destinationX && rallied_units_data.Y == destinationY)
				{
					this._rallied_units.RemoveAt(i);
				}
			}

			if (this._rallied_units.Count == 0)
			{
				this._rallied_units = null;
			}
		}

		/// <summary>
		/// Pre-increments, so with LastMarchId 41 the march gets 42 and 42 is stored for the next
		/// call.
		/// </summary>
		public long NextMarchId()
		{
			return ++this.LastMarchId;
		}

		/// <summary>
		/// Cycles the reward table by the Dailies counter: with 7 rewards and a counter of 9 the
		/// index is 9 % 7 = 2. An empty table would make the modulo divide by zero, which is why
		/// GetDailyReward checks Count first.
		/// </summary>
		public int GetDailyRewardIndex()
		{
			long indexFromCounter = GetCounterQuantity(Counter.Dailies);
			int dailyRewardIndex = (int)(indexFromCounter % dailyRewards.Count);

			return dailyRewardIndex;
		}

        public Reward GetDailyReward()
        {
			if (dailyRewards.Count == 0)
			{
				return null;
			}

			return dailyRewards[GetDailyRewardIndex()];
        }

		/// <summary>
		/// Takes the reward before the current one. The double modulo keeps the index non-negative:
		/// a counter of 0 gives -1, and ((-1 % 7) + 7) % 7 = 6, the last of 7 rewards.
		/// </summary>
		public Reward GetDoubleDailyReward()
		{
			if (dailyRewards.Count == 0)
			{
				return null;
			}

			long indexFromCounter = GetCounterQuantity(Counter.Dailies) - 1;
			int dailyRewardIndex = (int)(((indexFromCounter % dailyRewards.Count) + dailyRewards.Count) % dailyRewards.Count);

			return dailyRewards[dailyRewardIndex];
		}

		public Collections.IList<Reward> GetDailyRewardList()
		{
			return this.dailyRewards;
		}

		public List<Sale> GetSaleData()
		{
			return this.sales;
		}

        public bool IsCurrentPlayer()
        {
            return this.controller != null;
        }

		/// <summary>
		/// Friendly means the same player id or the same alliance id when both players have an
		/// alliance. Non-aggression pacts are not counted here, unlike GetAlignmentWith.
		/// </summary>
		public bool IsFriendlyWith(Player player)
		{
			if (player == null)
			{
				return false;
			}

			if (UniqueId == player.UniqueId)
			{
				return true;
			}

			// Ally check, if aggressor/target has no alliance, just escape early
			if (HasAlliance() && player.HasAlliance())
			{
				if (this.allianceUID.GetUniqueId() == player.allianceUID.GetUniqueId())
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// A null player counts as an enemy. The same id or the same alliance gives Friendly, and a
		/// pact recorded on this player's NetworkAlliance gives NonAggression. The pact check needs
		/// both players to have an alliance.
		/// </summary>
		public PlayerAlignmentType GetAlignmentWith(Player other)
		{
			if (other == null)
			{
				return PlayerAlignmentType.Enemy;
			}

			if (this.UniqueId == other.UniqueId)
			{
				return PlayerAlignmentType.Friendly;
			}

            if (HasAlliance() && other.HasAlliance())
            {
                if (this.allianceUID.GetUniqueId() == other.allianceUID.GetUniqueId())
                {
                    return PlayerAlignmentType.Friendly;
                }

                if (NetworkAlliance != null && NetworkAlliance.HasNapAlliance(other.allianceUID.GetUniqueId()))
                {
                    return PlayerAlignmentType.NonAggression;
                }
            }

			return PlayerAlignmentType.Enemy;
		}

        /// <summary>
        /// Compares only alliance ids, so it never identifies the player itself; without an
        /// alliance of its own the result is always Enemy.
        /// </summary>
        public PlayerAlignmentType GetAlignmentWith(long otherAllianceUniqueId)
        {
            if (HasAlliance())
            {
                if (this.allianceUID.GetUniqueId() == otherAllianceUniqueId)
                {
                    return PlayerAlignmentType.Friendly;
                }

                if (NetworkAlliance != null && NetworkAlliance.HasNapAlliance(otherAllianceUniqueId))
                {
                    return PlayerAlignmentType.NonAggression;
                }
            }

            return PlayerAlignmentType.Enemy;
        }
		
		/// <summary>
		/// Uses the home city's Headquarters level, or 0 without one, and keeps the last bracket
		/// whose MinCoreLevel..MaxCoreLevel range includes it, so with overlapping ranges the later
		/// bracket wins. No match is logged and returns null.
		/// </summary>
		private Collections.IList<Reward> GetRewardBracket(Collections.IList<RewardBracket> brackets)
		{
			Structure hq = GetHome().GetStructureByBuildingType(StructureType.Headquarters);
			int coreLevel = (hq != null) ? hq.Level : 0;
			RewardBracket rewardBracket = null;

			for (int i = 0; i < brackets.Count; i++)
			{
				RewardBracket bracket = brackets[i];

				if (coreLevel >= bracket.MinCoreLevel && coreLevel <= bracket.MaxCoreLevel)
				{
					rewardBracket = bracket;
				}
			}

			if (rewardBracket == null)
			{
				LogUtils.LogError("Unable to find the correct bracket for headquarter level: " + coreLevel);
				return null;
			}
			
			return rewardBracket.rewards;
		}
		
		public Collections.IList<Reward> GetPeriodRewards()
		{
			return GetRewardBracket(periodRewards);
		}
		
		public Collections.IList<Reward> GetEpicPeriodRewards()
		{
			return GetRewardBracket(epicPeriodRewards);
		}

		/// <summary>
		/// Seconds until the next midnight from CommonTimeUtils, clamped so the result is never
		/// negative.
		/// </summary>
		public long GetNextDailyRewardTime()
		{
			return Math.Max(CommonTimeUtils.GetMidnight() - TimerManager.GetServerTimeSeconds(), 0);
		}
		
		/// <summary>
		/// Reads without creating: a missing counter counts as 0, unlike GetCounter, which adds it.
		/// </summary>
		public long GetCounterQuantity(string counterSubtype)
		{
            Counter counter = this.counters.Get<Counter>(counterSubtype);

			return counter != null ? counter.Quantity : 0;
		}
		
		/// <summary>
		/// Goes through GetCounter, so adjusting a missing counter first creates it at 0.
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
			counter = this.counters.Get<Counter>(counterSubtype);
            return counter != null;
        }

		/// <summary>
		/// Missing counters are created at 0 and stored, so repeated calls return the same
		/// instance. Null comes back only when Counter.CreateCounter cannot build one, which is
		/// logged.
		/// </summary>
		public Counter GetCounter(string counterSubtype)
		{
            Counter counter = this.counters.Get<Counter>(counterSubtype);

            if (counter == null)
            {
                // If counter does not exist, create it and start it at 0
                counter = Counter.CreateCounter(counterSubtype);

                if (counter == null)
                {
                    LogUtils.LogError("Unable to create counter for: " + counterSubtype);
                    return null;
                }

                counter.Quantity = 0;
                this.counters.Add(counter);
            }

			return counter;
		}

		public Carrier GetCarrier(long carrierId)
		{
			if (this.marchCarriers == null)
			{
				return null;
			}
			
			for (int i = 0; i < this.marchCarriers.Count; i++)
			{
				Carrier carrier = this.marchCarriers[i];
				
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
		/// Sums each city's limit for the subtype; with no cities the limit is 0.
		/// </summary>
		public long GetCurrencyLimit(string currencySubtype)
		{
			long currencyLimit = 0;

			for (int i = 0; i < this.cities.Count; i++)
			{
				City city = this.cities[i];
				currencyLimit += city.GetCurrencyLimit(currencySubtype);
			}

			return currencyLimit;
		}

		/// <summary>
		/// Collects the heroes held in the Containment structure of every city; cities without one
		/// are skipped.
		/// </summary>
		public List<Hero> GetCapturedHeroes()
		{
			List<Hero> heroes = new List<Hero>();

			for (int i = 0; i < this.cities.Count; i++)
			{
                List<Hero> cityHeroes = GetCapturedHeroes(this.cities[i]);
			    if (cityHeroes != null)
			    {
			        heroes.AddRange(cityHeroes);
			    }
			}

			return heroes;
		}

		/// <summary>
		/// Returns null, not an empty list, when the city has no Containment structure.
		/// </summary>
		public List<Hero> GetCapturedHeroes(City city)
		{
			Structure capitiveStruct = city.GetStructureByBuildingType(StructureType.Containment);
            
			if (capitiveStruct != null)
			{
				return capitiveStruct.GetHeroes();
			}

			return null;
		}
        
		/// <summary>
		/// Checks a single city in order: heroes in the primary hero structure, then any MedicalBay
		/// holding a hero, otherwise NoHero.
		/// </summary>
		public HeroLocationType GetHeroLocationFromCity(City city)
	    {
	        // check for a hero in the Hero structure
            Structure heroStructure = city.GetPrimaryHeroStructure();
	        if (heroStructure != null)
	        {
	            List<Hero> heroesInCity = heroStructure.GetHeroes();
	            if (heroesInCity.Count > 0)
	            {
	                return HeroLocationType.PrimaryHeroStructure;
	            }
	        }

	        // check for a hero in the hospital
	        var citystructures = city.GetStructures();
	        string hosip_subtype = EnumUtils.GetStructureSubtype(StructureType.MedicalBay);
	        for (int i = 0; i < citystructures.Count; i++)
	        {
	            Structure structure = citystructures[i];
	            if (structure.Subtype.Equals(hosip_subtype))
	            {
	                List<Hero> cityHeroes = structure.GetHeroes();
	                if (cityHeroes.Count > 0)
	                {
	                    return HeroLocationType.Hospital;
	                    
	                }
	            }
                
	        }

		    return HeroLocationType.NoHero;
	    }

	    /// <summary>
		/// Looks for the city with the player's hero
		/// </summary>
		/// <returns>The hero city.</returns>
		public City GetHeroCity()
		{
			
	        for (int i = 0; i < this.cities.Count; i++)
	        {
	            City city = this.cities[i];
				Structure heroStructure = city.GetPrimaryHeroStructure();
				if ( heroStructure != null && heroStructure.Heroes.Count>0)
				{
			    	return city;
				}
	        }
            
		    return null;
		}

		/// <summary>
		/// Cities are scanned one at a time, with the primary hero structure checked before the
		/// MedicalBays of the same city, then marches. If no hero is found, the result is
		/// HeroTrainingUnit when any city had a primary hero structure and NoHero when none had
		/// one.
		/// </summary>
		public HeroLocationType GetHeroLocation()
		{
			bool hasHeroStructure = false;
			
	        for (int i = 0; i < this.cities.Count; i++)
	        {
	            City city = this.cities[i];
	            Structure heroStructure = city.GetPrimaryHeroStructure();
	            if (heroStructure != null)
	            {
	            	hasHeroStructure = true;
	                List<Hero> heroesInCity = heroStructure.GetHeroes();
	                if (heroesInCity.Count > 0)
	                {
	                    return HeroLocationType.PrimaryHeroStructure;
	                }
	            }
                
	            List<Structure> citystructures = city.GetStructures();
	            string hosip_subtype = EnumUtils.GetStructureSubtype(StructureType.MedicalBay);
	            for (int j = 0; j < citystructures.Count; j++)
	            {
	                Structure structure = citystructures[j];
	                if (structure.Subtype.Equals(hosip_subtype))
	                {
	                    List<Hero> cityHeroes = structure.GetHeroes();
	                    if (cityHeroes.Count > 0)
	                    {
	                        return HeroLocationType.Hospital;
	                    }
	                }

	            }
	        }
			
			for (int i = 0, length = this.marches.Count; i < length; i++)
			{
                March march = this.marches[i];
                if (march.HasHero())
                {
                    return HeroLocationType.March;
                }
			}

			return hasHeroStructure ? HeroLocationType.HeroTrainingUnit : HeroLocationType.NoHero;
		}

		public March GetHeroMarch()
		{
			for (int i = 0; i < this.marches.Count; i++)
			{
				March march = this.marches[i];

				if (march.HasHero())
				{
					return march;
				}
			}

			return null;
		}

		/// <summary>
		/// Reads only the first entry of the network captured-heroes list.
		/// </summary>
		public Hero GetHeroCapturedByEnemy()
		{
			if (this._heroes != null && this._heroes.Count > 0)
			{
				CapturedHeroes capturedHero = this._heroes[0];
				if (capturedHero != null)
				{
					return capturedHero.GetHero();
				}
			}

			return null;
		}
        
		// returns the player's hero if alive somewhere, null if not, regardless of whether captured by enemy or not
		public Hero GetHeroAlive()
		{
		    for (int i = 0; i < this.cities.Count; i++)
		    {
		        City city = this.cities[i];

                Structure heroStructure = city.GetPrimaryHeroStructure();
				if (heroStructure != null)
				{
					List<Hero> heroesInCity = heroStructure.GetHeroes();
					if (heroesInCity.Count > 0)
					{
						return heroesInCity[0];
					}
				}			
			}
			
			for (int i = 0, length = this.marches.Count; i < length; i++)
			{
                March march = this.marches[i];
                if (march.HasHero())
                {
                    return march.Hero;
                }
			}
			
			return null;
		}
		
		/// <summary>
		/// Gets the player's hero, doesn't find heroes if captured
		/// </summary>
		/// <returns>
		/// A player hero owned by the player, null if not found
		/// </returns>
		public Hero GetHero()
		{
			for (int i = 0; i < this.cities.Count; i++)
			{
				City city = this.cities[i];

                Structure heroStructure = city.GetPrimaryHeroStructure();
				if (heroStructure != null && heroStructure.GetHeroes().Count > 0)
				{
					List<Hero> heroesInCity = heroStructure.GetHeroes();
					if (heroesInCity.Count > 0)
					{
						return heroesInCity[0];
					}
				}
				
				Hero hero = FindHeroInHospital(city);
				if (hero != null)
				{
					return hero;
				}
			}
			
			for (int i = 0, length = this.marches.Count; i < length; i++)
			{
				March march = this.marches[i];
				if (march.HasHero())
				{
					return march.Hero;
				}
			}
			
			return null;
		}

		/// <summary>
		/// Looks for a hero in the hospital in a given city
		/// </summary>
		/// <returns>The hero in the hospital.</returns>
		/// <param name="city">City.</param>
		public Hero FindHeroInHospital(City city){
			List<Structure> citystructures = city.GetStructures();
	        string hosip_subtype = EnumUtils.GetStructureSubtype(StructureType.MedicalBay);
			for (int i = 0; i < citystructures.Count; i++)
	        {
	            Structure structure = citystructures[i];
	            if (structure.Subtype.Equals(hosip_subtype))
	            {
	                List<Hero> cityHeroes = structure.GetHeroes();
	                if (cityHeroes.Count > 0)return cityHeroes[0];
	            }

	        }
			return null;
		}
		
		/// <summary>
		/// Determines if a hero in the player's hospital is dead.
		/// </summary>
		/// <returns><c>true</c> if this instance is hero alive; otherwise, <c>false</c>.</returns>
		public bool IsHeroAlive() {
			string hosip_subtype = EnumUtils.GetStructureSubtype(StructureType.MedicalBay);			
			for (int i = 0; i < cities.Count; i++) {
				List<Structure> citystructures = cities[i].GetStructures();
			
				for (int j = 0; j < citystructures.Count; j++) {
		            Structure structure = citystructures[j];
		            if (structure.Subtype.Equals(hosip_subtype)) {
		                List<Hero> cityHeroes = structure.GetHeroes();
		                if (cityHeroes.Count > 0) return false;
		            }
		        }			
			}    
			
			return true;
		}
		
		public static Hero GetCurrentHero()
		{
			Player currentPlayer = GetCurrentPlayer();
			return (currentPlayer != null) ? currentPlayer.GetHero() : null;
		}
	
		public static City GetCurrentHome()
		{
			Player currentPlayer = GetCurrentPlayer();
			return (currentPlayer != null) ? currentPlayer.GetHome() : null;
		}

		/// <summary>
		/// The purchase level is compared before and after adding the XP; a level-up grants that
		/// level's reward through the controller, and only when one is attached. Zero or negative
		/// XP is logged and not added.
		/// </summary>
		public void AddPurchaseXp(long purchaseXp)
		{
			if (purchaseXp > 0)
			{
				// Watch for level up
				int oldPlayerPurchaseLevel = CalculatePurchaseLevel();
				
				// Add the purchase xp
				this.PurchaseXp += purchaseXp;
				
				// Check new level
				int newPlayerPurchaseLevel = CalculatePurchaseLevel();
				
				// If we have leveled up
				if (newPlayerPurchaseLevel > oldPlayerPurchaseLevel)
				{
					PurchaseLevel purchaseLevel = GetPurchaseLevel(newPlayerPurchaseLevel);
					
					// And there is a reward
					if (purchaseLevel != null && purchaseLevel.Reward != null && controller != null)
					{
                        // Try to grant the reward
						this.controller.GrantReward(purchaseLevel.Reward, RewardSource.PurchaseLevelup);
					}
				}
			}
			else
			{
				LogUtils.LogError("Invalid purchase xp to add: " + purchaseXp);
			}
		}

		/// <summary>
		/// The stat modifier adds a floored share: 100 points with a modifier of 0.25 become 125.
		/// Levels are compared with CalculateVipLevel(false), so a level-up is detected even
		/// without active VIP time. Setting VipPoints recaches the levels before the reward and the
		/// VipLevelUp event.
		/// </summary>
		public void AddVipPoints(long vipPoints)
		{
			if (vipPoints > 0)
			{
				// Vip points modifier
                Stat baseStat = CalculateStat("vip_point_modifier");
                float modifier = baseStat != null ? baseStat.CalculateValue() : 0;
                vipPoints += (long) Math.Floor(vipPoints * modifier);

				// Watch for level up
				int calculateVipLevel = CalculateVipLevel(false);
				
				// Add the vip points
				this.VipPoints += vipPoints;
				
				// Check new level
				int newVipLevel = CalculateVipLevel(false);
				
				// If we have leveled up
				if (newVipLevel > calculateVipLevel)
				{
					VipLevel vipLevel = GetVipLevelAt(newVipLevel);
					
					// And there is a reward
					if (vipLevel.Reward != null)
					{
                        // Try to grant the reward
						this.controller.GrantReward(vipLevel.Reward, RewardSource.VipLevelup);
					}
					
					PlayerController.FireVipEvent(new VipEventArgs(VipEventType.VipLevelUp));
				}
			}
			else
			{
				LogUtils.LogError("Invalid vip points to add: " + vipPoints);
			}
		}
		
		/// <summary>
		/// Extends from the current expiry while VIP is active, otherwise from now. With a modifier
		/// of 0.5, a duration of 3600 becomes 3600 + 1800 = 5400 seconds. Zero or negative
		/// durations are silently ignored.
		/// </summary>
		public void AddVipTime(int duration)
		{
			if (duration > 0)
			{
				// Vip time modifier
                Stat baseStat = CalculateStat("vip_time_modifier");
                float modifier = baseStat != null ? baseStat.CalculateValue() : 1;
                duration += (int) Math.Floor(duration * modifier);
				
				// VIP time is active
				if (IsVipActive())
				{
					// Add the new time
					this.SetVipExpireTime(this.VipExpireTime + duration);
				}
				else
				{
					// Add the new time to now
					this.SetVipExpireTime(TimerManager.GetServerTimeSeconds() + duration);
				}
			}
		}

		public Stat GetBaseStat(string subtype)
		{
			return this.stats.Get<Stat>(subtype);
		}

		public float GetStatValue(string subtype)
		{
			Stat stat = CalculateStat(subtype);
			return stat != null ? stat.CalculateValue() : 0.0f;
		}

		/// <summary>
		/// Clones the base stat so the stored one is not changed, then adds the contributions: VIP
		/// level, the cached alliance (no lookup is started), structures in every city, heroes,
		/// research, relative buffs and title. Returns null when the base stat is missing.
		/// </summary>
		public Stat CalculateStat(string subtype)
		{
			// Get the base stat
			Stat stat = this.stats.Get<Stat>(subtype);

			if (stat == null)
			{
				if (this.stats == null || this.stats.Count == 0)
				{
					LogUtils.LogError("No Stats defined for Player " + UniqueId + " Stat: " + subtype + ".");
				}
				else
				{
					LogUtils.LogError("Stat " + subtype + " not defined for Player.");
				}

				return null;
			}
			else
			{
				// Clone the base stat
				stat = new Stat(stat);
			}
			
			// Look for stats provided by the VIP level
			VipLevel vipLevel = GetCurrentVipLevel();
			stat.Add(vipLevel.GetStat(subtype));

			// Annonymous method
			SearchResult<Stat> addStatHelper = delegate(Stat objectFound)
			{
				stat.Add(objectFound);
			};

			// Look for stats provided by the alliance
			if (HasAlliance())
			{
				AllianceContainer allianceContainer = GetAllianceContainer(allianceUID.GetUniqueId());

				// Only an alliance already in the cache contributes; if it is not cached, its stat
				// is left out of the sum.
				if (allianceContainer.HasAllianceCached())
				{
					Alliance alliance = allianceContainer.GetCachedAllianceWithoutLookup();
					stat.Add(alliance.GetStat(subtype));
				}
			}
			
			// Look for stats provided by the city
			for (int i = 0; i < this.cities.Count; i++)
			{
				City city = this.cities[i];

				// Structures
				UpgradeExtensions.FindStats(city.GetStructures(), addStatHelper, subtype);
			}

			// Heroes
			CalculateHeroStats(addStatHelper, subtype);

			// Research
			UpgradeExtensions.FindStats(research, addStatHelper, subtype);
			
			// Buffs
			buffManager.ApplyRelativeBuffs(stat);

			// Title Stat
			if (Title != null)
			{
				Stat titleStat = this.Title.GetStat(subtype);
				stat.Add(titleStat);
			}

			return stat;
		}
		
		/// <summary>
		/// Adds the stats of heroes in each city's primary hero structure and of heroes on marches,
		/// each with their skills.
		/// </summary>
		private void CalculateHeroStats(SearchResult<Stat> searchResult, string subtype)
		{
			// Captain in the primary structure
			for (int i = 0; i < this.cities.Count; i++)
			{
				City city = this.cities[i];

                Structure heroStructure = city.GetPrimaryHeroStructure();
				if (heroStructure == null || !heroStructure.HasHero())
				{
					continue;
				}
                
				List<Hero> cityHeroes = heroStructure.Heroes;
				for (int j = 0; j < cityHeroes.Count; j++)
				{
					Hero hero = cityHeroes[j];
					CalculateHeroStat(searchResult, hero, subtype);
				}
			}
			
			// Captain in the march
			for (int i = 0, length = this.marches.Count; i < length; i++)
			{
				March march = this.marches[i];
				
				if (march == null || !march.HasHero())
				{
					continue;
				}
				
                Hero hero = march.Hero;
				CalculateHeroStat(searchResult, hero, subtype);
			}
		}
		
		private void CalculateHeroStat(SearchResult<Stat> searchResult, Hero hero, string subtype)
		{
		    if (hero == null)
		    {
		        return;
		    }

		    searchResult.Invoke(hero.GetStat(subtype));
			UpgradeExtensions.FindStats(hero.GetSkills(), searchResult, subtype);
		}

		[Obsolete("Use CalculateStat() or GetStatValue() instead.")]
		public Stat GetStat(string subtype)
		{
			return this.stats.Get<Stat>(subtype);
		}
		
		public BuffManager GetBuffManager()
		{
			return this.buffManager;
		}

		public List<Research> GetResearch()
		{
			return this.research;
		}

		public List<Objective> GetObjectives()
		{
			return this.objectives;
		}
		
		public Objective GetObjective(string subtype)
		{
			return this.objectives.Get<Objective>(subtype);
		}

		public Collections.IList<RandomReward> GetSpinRewards()
		{
			return this.spinRewards;
		}

		public Collections.IList<RandomReward> GetHighSpinRewards()
		{
			return this.highSpinRewards;
		}
		
		public List<Mission> GetMissions()
		{
			return this.missions;
		}

        /// <summary>
        /// Timers of the old missions are removed before the list is replaced, so they cannot keep
        /// running for missions the player no longer has. Each new mission is resumed and a Refresh
        /// event is fired.
        /// </summary>
        public void SetMissions(List<Mission> newMissions)
        {
			for (int i = 0; i < this.missions.Count; i++)
			{
				Mission m = this.missions[i];
				if (m.GetTimer() != null)
				{
					TimerManager.RemoveTimer(m.GetTimer());
				}
			}
            this.missions = newMissions;
			for (int i = 0; i < this.missions.Count; i++)
			{
				Mission m = this.missions[i];
				m.Resume();
			}
            PlayerController.FireMissionEvent(new MissionEventArgs(null, MissionEventArgs.MissionEventType.Refresh));
        }

        /// <summary>
        /// Unlike InitChallenges, only active challenges get missing contributions, and a null from
        /// ChallengeContrib.Create is skipped. The reload event fires even when nothing was added.
        /// </summary>
        public void SetChallenges(PlayerChallenges challenges)
		{
			this._challenges = challenges;

			// Set the challenge as well.
			for (int i = 0; i < challenges.activeChallenges.Count; i++)
			{
				Challenge challenge = challenges.activeChallenges[i];
				ChallengeContrib contribution = GetChallengeContribution(challenge.UniqueId);

				if (contribution == null)
				{
					ChallengeContrib challengeContribution = ChallengeContrib.Create(this, challenge);
					
					// Add the challenge contribution if it is non-null.
					if (challengeContribution != null) 
					{
						this.challengeContrib.Add(challengeContribution);
					}
				}
			}
			
			PlayerController.FireChallengeEvent(ChallengeEventArgs.CreateReloadedEvent());
		}
	
		private ChallengeContrib GetChallengeContribution(long challengeUid)
		{
		    for (int i = 0; i < this.challengeContrib.Count; i++)
		    {
		        ChallengeContrib contrib = this.challengeContrib[i];
		        if (contrib.Challenge == challengeUid)
		        {
		            return contrib;
		        }
		    }

		    return null;
		}
		
		public March GetMarch(long marchId)
		{
			for (int i = 0; i < this.marches.Count; i++)
			{
				March m = this.marches[i];
				
				if (m.Id == marchId)
				{
					return m;
				}
			}
			
			return null;
		}
		
		public March GetRallyMarch()
		{
			for (int i = 0; i < this.marches.Count; i++)
			{
				March m = this.marches[i];

				if (m.Intent == MarchIntent.Rally)
				{
					return m;
				}
			}

			return null;
		}

		/// <summary>
		/// Marches still in the New stage are not counted as deployed.
		/// </summary>
		public March GetDeployedMarch(Hero hero)
		{
			foreach (March march in this.marches)
			{
				if (march.Stage != MarchStage.New
				    && march.Hero != null
				    && march.Hero.Equals(hero))
				{
					return march;
				}
			}

			return null;
		}

		public Hero GetDeployedHero()
		{
			foreach (March march in this.marches)
			{
				if (march.Stage != MarchStage.New
				    && march.HasHero())
				{
					return march.Hero;
				}
			}

			return null;
		}
		
		public List<March> GetMarches()
		{
			return this.marches;
		}

		public List<Carrier> GetMarchCarriers()
		{
			return this.marchCarriers;
		}

		public List<Cache> GetCaches()
		{
			return this.caches;
		}
		
		public List<StationedUnits> GetStationedUnits()
		{
			return this.stationedUnits;
		}
		
		public List<Notification> GetNotifications()
		{
			return this.notifications;
		}

		public long GetUniqueId()
		{
			return this.UniqueId;
		}
		
		public string GetUserLanguage()
		{
			return this.Language;
		}

		/// <summary>
		/// Counts unread notifications whose subtype is not the Alliance one.
		/// </summary>
		public int GetNotificationUnreadCount()
		{
			int notificationUnreadCount = 0;
			string allianceSubtype = EnumUtils.GetNotificationSubtype(NotificationType.Alliance);

			for (int count = notifications.Count, i = 0; i < count; i++)
			{
				Notification notification = notifications[i];
				
				if (!notification.Read && !notification.Subtype.Equals(allianceSubtype))
				{
					notificationUnreadCount++;
				}
			}
			
			return notificationUnreadCount;
		}
		
		public int GetNotificationUnreadCount(NotificationType notificationType)
		{
			int notificationUnreadCount = 0;

			for (int i = 0; i < notifications.Count; i++)
			{
				Notification notification = notifications[i];
				
				if (!notification.Read && EnumUtils.GetNotificationType(notification.Subtype) == notificationType)
				{
					notificationUnreadCount++;
				}
			}
			
			return notificationUnreadCount;
		}

		/// <summary>
		/// Returns null when there is no session or the session has been disposed.
		/// </summary>
		public static Player GetCurrentPlayer()
		{
            IGameSession gameSession = GameManager.GetGameSessionHelper();
			if ((gameSession == null) || gameSession.IsDisposed)
			{
				return null;
			}

			return (Player) gameSession.GetPlayer();
		}

		public string GetDisplayName()
		{
			return GetDisplayName(this.Name);
		}

        public static string GetDisplayName(long playerId)
        {
            return ("Player#" + playerId);
        }
        
		/// <summary>
		/// Numeric names get a prefix: "12345" becomes "Player#12345", while other names pass
		/// through unchanged and null stays null.
		/// </summary>
		public static string GetDisplayName(string name)
		{
			if (name == null)
			{
				return null;
			}
			else if (CommonTextUtils.IsNumeric(name))
			{
				return "Player#" + name;
			}

			return name;
		}
        
		public string GetName()
		{
			return this.Name;
		}

        public void JoinAlliance(Alliance alliance)
        {
            // A join without an explicit rank uses "member".
            this.JoinAlliance(alliance, "member");
        }

        public void JoinAlliance(Alliance alliance, string rank)
		{
			this._alliance = alliance;
			this.allianceUID.SetUniqueId(alliance.GetUniqueIdObject().GetUniqueId());
            this.AllianceRank = Darkzone.Game.Data.AllianceRank.Create(rank);
			this.AllianceJoinTime = TimerManager.GetServerTimeSeconds();
		}

		/// <summary>
		/// Clears the alliance data and id, then undoes what membership brought: stationed units,
		/// alliance help requests, contributions that require an alliance, the territory-contested
		/// counter, interacting marches and the alliance notifications. GetCounter creates the
		/// counter if it is missing, so the reset always has a target unless creation fails.
		/// </summary>
		public void ExitAlliance()
		{
		    this._alliance = null;
            if (this.allianceUID != null) 
            {
                this.allianceUID.Reset();
            } 
            else 
            {
                LogUtils.LogError("Player.ExitAlliance() - allianceUID is null");
            }
			this.AllianceRank = null;
			this.AllianceJoinTime = 0;
			
			// Any units not alive at home, including units stationed at other players, are killed
			ReturnAndRecallStationedUnits();
			// Remove all the alliance help requests from the player
			RetractAllianceHelpRequests();
			RetractAllianceChallengeContrib();
            
			// Reset the alliance territory battle contested counter
			GetCounter("alliance_territory_contested").Reset();

            RecallInteractingMarches();
            
            // clear all alliance notifications
            if (this.controller != null)
            {
                controller.notificationCache.GetNotificationCache(NotificationCategory.Alliance).Clear();
            }
        }

        private void RecallInteractingMarches()
        {
            // Any march still interacting gets recalled
            for (int i = 0; i < this.marches.Count; i++)
            {
                March march = this.marches[i];

                // Only a march still busy interacting is recalled; one whose interaction stage has
                // finished is left to continue.
                if (march.Stage == MarchStage.Interacting && !march.IsStageComplete())
                {
                    march.Recall();
                }
            }
        }

        /// <summary>
        /// Only marches with a hostile intent are affected: marching ones are recalled through
        /// RecallByPlayer(true), and interacting ones whose stage is not complete through Recall.
        /// </summary>
        public void RecallHostileMarches()
        {
            // Any hostile marches all get recalled, including any supportive march that has been interacted with by a hostile enemy
            for (int i = 0; i < this.marches.Count; i++)
            {
                March march = this.marches[i];

                if (!MarchUtils.IsHostileIntent(march.Intent))
                {
                    continue;
                }

                if (march.Stage == MarchStage.Marching)
                {
                    march.RecallByPlayer(true);
                }
                else if (march.Stage == MarchStage.Interacting && !march.IsStageComplete())
                {
                    march.Recall();
                }
            }
        }

        private void ReturnAndRecallStationedUnits()
		{
			// Clears the player's record of units it has stationed elsewhere before emptying the
			// unit stations in its own cities.
			this.stationedUnits.Clear();
			
			// Clear all units stationed in the player's cities
			for (int j = 0; j < this.cities.Count; j++)
			{
				City city = this.cities[j];
				List<Structure> structures = city.GetStructures();
				for (int k = 0; k < structures.Count; k++)
				{
					Structure station = structures[k];
					// Since units are indexed according to the slot_index field,
					// with the list needing to be resized as needed
					// and there may be at any point in time empty slots (units.Count < capacity),
					// it makes sense to establish that Units.Clear() does what we want it to do:
					// be the equivalent of set_unit_in_slot() with a null UnitGroup.
					if (station.IsUnitStation())
					{
						station.Units.Clear();
					}
				}
			}
		}
        
		/// <summary>
		/// Clears help requests on every research entry, every structure and every production queue
		/// in all cities.
		/// </summary>
		private void RetractAllianceHelpRequests()
		{
			for (int i = 0; i < this.research.Count; i++)
			{
				Research research = this.research[i];
				research.ClearAllianceHelpRequest();
			}

			for (int j = 0; j < this.cities.Count; j++)
			{
				City city = this.cities[j];
                
				List<Structure> structures = city.GetStructures();
				for (int k = 0; k < structures.Count; k++)
				{
					Structure structure = structures[k];
					structure.ClearAllianceHelpRequest();
				}
                
				List<ProductionQueue> defenseQueue = city.GetProductionQueues();
				for (int l = 0; l < defenseQueue.Count; l++)
				{
					ProductionQueue queue = defenseQueue[l];
					queue.ClearAllianceHelpRequest();
				}
			}
		}
		
		private void RetractAllianceChallengeContrib()
		{
			// Walks backwards so RemoveAt is safe, and fires a removal event for each dropped
			// contribution when a controller is attached.
			for (int i = this.challengeContrib.Count - 1; i >= 0; i--)
			{
				ChallengeContrib contrib = this.challengeContrib[i];

				if (contrib.RequireAlliance)
				{
					this.challengeContrib.RemoveAt(i);

					if (controller != null)
					{
						PlayerController.FireChallengeEvent(ChallengeEventArgs.CreateContributionRemoveEvent(contrib));
					}
				}
			}
		}

        /// <summary>
        /// Prefers the alliance received with the player data and falls back to a lookup through
        /// the session's alliance cache.
        /// </summary>
        public Alliance RetrieveAlliance() 
        {
            // Try the condensed data
            Alliance alliance = this.NetworkAlliance;

            if (alliance == null) 
            {
                // Try the cache
                AllianceContainer container = Player.GetAllianceContainer(this.allianceUID.GetUniqueId());
                return container.LookupAlliance();
            }

            return alliance;
        }

        /// <summary>
        /// Returns null when no game session exists.
        /// </summary>
        private static AllianceContainer GetAllianceContainer(long allianceUid)
        {
            GameSession gameSession = GameSession.GetCurrentSession();

            if (gameSession == null)
            {
                return null;
            }

            return gameSession.GetAllianceSystemCache().GetContainer(allianceUid);
        }

        /// <summary>
        /// Rejects null or empty names, names with control characters, and names that fail
        /// NamePattern.
        /// </summary>
        public static bool IsValidName(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}

		    if (Darkzone.Game.Utils.StringUtils.ContainsControlCharacters(value))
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
		/// Scans the current player's blocked list for an entry whose Target is the given id.
		/// </summary>
		public static bool IsTargetBlocked(Player currentPlayer, long targetUid)
		{
			BlockedPlayer block = currentPlayer.blockedPlayers.Find(bp => bp.Target == targetUid);
			return block != null;
		}

		/// <summary>
		/// A null notification is logged and dropped. Otherwise it is stored, added to the
		/// controller's cache when one is attached, and announced with an added event.
		/// </summary>
		public void AddNotification(Notification notification)
		{
			if (notification == null)
			{
				LogUtils.LogError("Attempted to add null notification to the player");
				return;
			}
			
			this.notifications.Add(notification);
		    
		    // Update notification cache
		    if (controller != null)
		    {
		        this.controller.notificationCache.AddNotification(notification);
		    }
            
            PlayerController.FireNotificationEvent(NotificationEventArgs.CreateNotificationAdded(notification));
		}

		public ChallengeContrib GetChallengeContrib(Challenge challenge)
		{
            for (int i = 0; i < this.challengeContrib.Count; i++)
            {
                ChallengeContrib contribution = this.challengeContrib[i];
                if (contribution.Challenge == challenge.UniqueId)
                {
                    return contribution;
                }
            }

            return null;
        }

		/// <summary>
		/// Nothing is credited until the player has a realm id. A contribution gets the points when
		/// its PointSource matches, or when it is a Mega contribution and the source appears in
		/// Challenge.MegaPointSources.
		/// </summary>
		public void AddChallengePoints(ChallengePoint challengePoint, long points)
		{
            if (!realmUID.HasUniqueId())
            {
                return;
            }

            for (int i = 0; i < challengeContrib.Count; i++)
			{
				ChallengeContrib contribution = challengeContrib[i];

                if (contribution.PointSource == challengePoint)
                {
                    AddChallengePoints(contribution, points);
                }
                else if (contribution.PointSource == ChallengePoint.Mega)
                {
					int index = Array.IndexOf(Challenge.MegaPointSources, challengePoint);
                    if (index == -1)
                    {
                        continue;
                    }
                    
					AddChallengePoints(contribution, points);
				}
			}
		}

		/// <summary>
		/// Always adds the points, but fires the update event only with a controller attached and a
		/// non-zero amount.
		/// </summary>
		private void AddChallengePoints(ChallengeContrib contribution, long points)
		{
			contribution.AddPoints(points);

			if (controller!= null && points != 0)
            {
                PlayerController.FireChallengeEvent(ChallengeEventArgs.CreateContributionUpdateEvent(contribution));
            }
		}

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
        /// Reads the named constraint set from the "player" schema document and casts it to
        /// StringConstraint; a missing set gives null.
        /// </summary>
        public static StringConstraint GetConstraint(string name)
        {
            JsonConstraintSet constraintSet = MoldManager.Get().GetSchema().GetDocument("player").GetConstraintSet(name);
            if (constraintSet != null)
            {
                return (StringConstraint) constraintSet.constraint;
            }

            return null;
        }
        
        /// <summary>
        /// Disposes the controller and clears it, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.controller != null)
            {
                this.controller.Dispose();
                this.controller = null;
            }
        }
	}
}
