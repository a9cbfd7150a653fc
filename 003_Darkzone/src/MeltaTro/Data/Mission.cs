/*
 * Turns server mission records into client mission objects and tracks each mission's life cycle
 * against server time. CompleteTime is the shared state: zero or less means not started, and a
 * value at or before the current server time means completed. Start sets CompleteTime and creates
 * a timer, while Resume rebuilds the timer from a CompleteTime that was already loaded. Either
 * way, the timer's completion fires a Complete event. Collect and Instant grant the reward to the
 * current player. Each state change raises a PlayerEvents mission event. Category and rarity
 * records are built from their own molds in the same way.
 */
using System;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
	public class Mission : GameData, INameable, IBoost
	{
		/// <summary>
		/// Format pattern whose {0} is filled with the category subtype. For example, subtype
		/// "daily" gives the stat name "mission_daily_instant_finish".
		/// </summary>
		private static readonly string InstantFinishStat = "mission_{0}_instant_finish";

		/// <summary>
		/// Set only by Start or Resume. Until then it is null, and each timer getter below returns
		/// 0.
		/// </summary>
		private GameTimer missionTimer;

		public Mission(string type, string subtype) : base(type, subtype) { }

        public Mission(MissionMold missionData)
			: this(missionData.type, missionData.subtype)
		{
			Name = missionData.name;
			CompleteTime = missionData.complete_ts;
			Duration = missionData.duration;
			// Category and Rarity use explicit conversions that return null for a null mold field.
			Category = (MissionCategory)missionData.category;
			Rarity = (MissionRarity)missionData.rarity;
			Reward = (Reward)missionData.reward;
		}

        public string Name { get; set; }

        public long CompleteTime { get; set; }

        public int Duration { get; set; }

        public MissionCategory Category { get; set; }

        public MissionRarity Rarity { get; set; }

        public Reward Reward { get; set; }

		/// <summary>
		/// Always reads 0, and any value assigned to it is discarded.
		/// </summary>
		public long HelpRequestId { get { return 0; } set { } }

		public static explicit operator Mission(MissionMold mold)
		{
			if (mold == null)
				return null;
			
			return new Mission(mold);
		}

		/// <summary>
		/// Returns false when the category, its subtype or the owner is missing. Otherwise the
		/// owner's computed stat value is truncated to int, so a value of 0.9 becomes 0 and does
		/// not allow instant finish.
		/// </summary>
		public bool CanInstantFinish(Player owner)
		{
			if (Category == null || Category.Subtype == null)
				return false;
			
			if(owner == null)
				return false;
			
			string instantFinishStatName = string.Format(InstantFinishStat, Category.Subtype);
			Stat instantFinish = owner.CalculateStat(instantFinishStatName);
			int instantFinishAllowed = (int)instantFinish.CalculateValue();        

			return instantFinishAllowed > 0;
		}

		public bool IsStarted()
		{
			return CompleteTime > 0;
		}

        public bool IsCompleted()
        {
			long time = TimerManager.GetServerTimeSeconds();
			// The timer's completion time is checked as well as CompleteTime. A timer that
			// completes earlier than the stored CompleteTime therefore also counts as completed.
			return IsStarted() && (CompleteTime <= time || (missionTimer != null && missionTimer.GetCompletionTime() <= time));
        }

        public bool IsInProgress()
        {
			return IsStarted() && !IsCompleted();
		}

        /// <summary>
        /// No started or completed check is made here. Reward and challenge points, equal to
        /// Duration, go to the current player. The InstantComplete event fires even when Reward is
        /// null.
        /// </summary>
        public void Instant()
        {
			if (Reward != null)
			{
				Player player = Player.GetCurrentPlayer();
				player.Controller.GrantReward(Reward, RewardSource.Mission, 1L);
				Player.GetCurrentPlayer().AddChallengePoints(ChallengePoint.CollectMissions, Duration);
			}

			PlayerEvents.FireMissionEvent(new MissionEventArgs(this, MissionEventArgs.MissionEventType.InstantComplete));
        }

		public GameTimer GetTimer()
		{
			return missionTimer;
		}

		public long GetTimerDuration()
		{
			return missionTimer != null ? missionTimer.GetDuration() : 0;
		}

		public long GetTimerCompletionTime()
		{
			return missionTimer != null ? missionTimer.GetCompletionTime() : 0;
		}

		public long GetTimerTimeRemaining()
		{
			return missionTimer != null ? missionTimer.GetTimeRemaining() : 0;
		}

		public void Resume()
		{
			// The timer is rebuilt only while CompleteTime is still in the future. CompleteTime
			// must therefore be set, for example from the mold, before calling this.
			if (!IsInProgress())
				return;
			
			missionTimer = new MissionTimer(CompleteTime, Duration, this);
			missionTimer.TimerCompleted += OnTimerCompleted;
			PlayerEvents.FireMissionEvent(new MissionEventArgs(this, MissionEventArgs.MissionEventType.Resume));
		}

		public void Start()
		{
			// A mission that has never started or has already completed may be started again.
			if (IsInProgress())
			{
				LogUtils.LogError("Mission already in progress.");
				return;
			}
            
			// For example, at server time 1000 with a Duration of 3600, CompleteTime becomes 4600.
			CompleteTime = TimerManager.GetServerTimeSeconds() + Duration;
			missionTimer = new MissionTimer(CompleteTime, Duration, this);
			missionTimer.TimerCompleted += OnTimerCompleted;
			PlayerEvents.FireMissionEvent(new MissionEventArgs(this, MissionEventArgs.MissionEventType.Start));
		}

		private void OnTimerCompleted(object sender, EventArgs e)
		{
			PlayerEvents.FireMissionEvent(new MissionEventArgs(this, MissionEventArgs.MissionEventType.Complete));
		}

		public bool Collect()
		{
			// The reward goes to the current player, and the Collect event fires only when this
			// returns true.
			if (!IsCompleted())
			{
				LogUtils.LogError("Mission is not complete so cannot be collected.");
				return false;
			}
            
			if (Reward != null)
			{
				Player player = Player.GetCurrentPlayer();
				player.Controller.GrantReward(Reward, RewardSource.Mission, 1L);
			}
            
			PlayerEvents.FireMissionEvent(new MissionEventArgs(this, MissionEventArgs.MissionEventType.Collect));
			return true;
		}

		public string GetName()
		{
			return Name;
		}

		public void Boost(long seconds)
		{
			// Boosting needs a timer, so it cannot happen until Start or Resume has run.
			if (missionTimer == null)
			{
				LogUtils.LogWarning(GetName()+" is not currently upgrading so cannot be boosted.");
				return;
			}
            
			if (!missionTimer.IsBoostingAllowed())
			{
				LogUtils.LogWarning(GetName() + " cannot be boosted.");
				return;
			}
            
			missionTimer.Boost(seconds);
			PlayerEvents.FireMissionEvent(new MissionEventArgs(this, MissionEventArgs.MissionEventType.Boost));
		}

		public BoostType GetBoostType()
		{
			return BoostType.Mission;
		}

		public void ApplyHelp()
		{
		}

		public static int GetMissionMaximum()
		{
			ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
			// Returns 20 when there is no current server config, and also passes 20 as the default
			// for the setting.
			return serverConfig != null ? serverConfig.GetInteger("mission_maximum", 20) : 20;
		}
	}

	/// <summary>
	/// The category's Subtype selects which instant-finish stat Mission.CanInstantFinish reads.
	/// </summary>
	public class MissionCategory : GameData, INameable
	{
		public MissionCategory(string type, string subtype) : base(type, subtype) { }

        public MissionCategory(MissionCategoryMold categoryData)
			: this(categoryData.type, categoryData.subtype)
		{
			Name = categoryData.name;
			Quantity = categoryData.quantity;
			RequireAlliance = categoryData.require_alliance;
		}

        public string Name { get; set; }

        public int Quantity { get; set; }

        public bool RequireAlliance { get; set; }

		public static explicit operator MissionCategory(MissionCategoryMold mold)
		{
			if (mold == null)
				return null;
			
			return new MissionCategory(mold);
		}

		public string GetName()
		{
			return Name;
		}
	}

	/// <summary>
	/// Rarity data whose Weight is copied unchanged from the mold.
	/// </summary>
	public class MissionRarity : GameData, INameable
	{
		public MissionRarity(string type, string subtype) : base(type, subtype) { }

        public MissionRarity(MissionRarityMold rarityData)
			: this(rarityData.type, rarityData.subtype)
		{
			Name = rarityData.name;
			Weight = rarityData.weight;
		}

        public string Name { get; set; }

        public int Weight { get; set; }

		public static explicit operator MissionRarity(MissionRarityMold mold)
		{
			if (mold == null)
				return null;
			
			return new MissionRarity(mold);
		}

		public string GetName()
		{
			return Name;
		}
	}
}
