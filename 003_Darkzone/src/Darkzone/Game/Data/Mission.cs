/*
 * Holds one mission built from a MissionMold and runs it on server time. CompleteTime, in server
 * seconds, is the shared state: zero or below means not started, and a time at or before now means
 * completed. Start sets CompleteTime and creates a MissionTimer, Resume rebuilds that timer for a
 * mission already in progress, Boost acts on the timer, and Collect or Instant grant the Reward.
 * Each of these steps, and the timer's completion, is announced through
 * PlayerController.FireMissionEvent.
 */
using System;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace Darkzone.Game.Data
{
	public class Mission: GameData, INameable, IBoost
	{
		public Mission( string type, string subtype ) : base( type, subtype ) {}
		
		public Mission( MissionMold missionData ) : this( missionData.type, missionData.subtype )
		{
			Name = missionData.name;
			CompleteTime = missionData.complete_ts;
			Duration = missionData.duration;
			Category = ( MissionCategory ) missionData.category;
			Rarity = ( MissionRarity ) missionData.rarity;
			Reward = ( Reward ) missionData.reward;
		}

		#region Properties

		public string Name { get; set; }

		public long CompleteTime { get; set; }

		/// <summary>
		/// Length of a run in seconds; Start adds it to the current server time, and Instant also
		/// awards it as challenge points.
		/// </summary>
		public int Duration { get; set; }

		public MissionCategory Category { get; set; }

		public MissionRarity Rarity { get; set; }

		public Reward Reward { get; set; }

		#endregion
		#region Helpers
		
		/// <summary>
		/// Always reads 0, and any assigned value is discarded.
		/// </summary>
		public long HelpRequestId { get { return 0; } set { } }

		private static readonly string InstantFinishStat = "mission_{0}_instant_finish";
		/// <summary>
		/// Reads the owner's stat named after the category subtype; for a subtype "scout" that is
		/// "mission_scout_instant_finish". Returns false without a category, a subtype or an owner.
		/// </summary>
		public bool CanInstantFinish( Player owner )
		{
			if ( Category == null || Category.Subtype == null )
			{
				return false;
			}

			if ( owner == null )
			{
				return false;
			}

			string stat = String.Format( InstantFinishStat, Category.Subtype );
			Stat playerStat = owner.CalculateStat( stat );
			// The cast truncates, so a stat value of 0.9 becomes 0 and yields false.
			int quantity = ( int ) playerStat.CalculateValue();

			return quantity > 0;
		}

		#endregion
		#region Workflow

		public bool IsStarted()
		{
			return CompleteTime > 0;
		}

		public bool IsCompleted()
		{
			long now = TimerManager.GetServerTimeSeconds();
			// Also counts as completed when the timer's completion time has passed, even if that
			// is earlier than the stored CompleteTime.
			return IsStarted() && ( CompleteTime <= now || ( missionTimer != null && missionTimer.GetCompletionTime() <= now ) );
		}

		public bool IsInProgress()
		{
			return IsStarted() && !IsCompleted();
		}

		/// <summary>
		/// Grants the reward without checking whether the mission is started or completed.
		/// Challenge points are added only when a reward exists, but the event fires in every case.
		/// </summary>
		public void Instant()
		{
			if ( Reward != null )
			{
				Player currentPlayer = Player.GetCurrentPlayer();
				currentPlayer.Controller.GrantReward( Reward, RewardSource.Mission, 1 );
				Player.GetCurrentPlayer().AddChallengePoints(ChallengePoint.CollectMissions, Duration);
			}

			PlayerController.FireMissionEvent( new MissionEventArgs( this, MissionEventArgs.MissionEventType.InstantComplete ) );
		}

		#endregion
		#region Timer

		private GameTimer missionTimer;
		public GameTimer GetTimer()
		{
			return missionTimer;
		}

		public long GetTimerDuration()
		{
			return ( missionTimer != null ) ? missionTimer.GetDuration() : 0;
		}

		public long GetTimerCompletionTime()
		{
			return ( missionTimer != null ) ? missionTimer.GetCompletionTime() : 0;
		}

		public long GetTimerTimeRemaining()
		{
			return ( missionTimer != null ) ? missionTimer.GetTimeRemaining() : 0;
		}

		/// <summary>
		/// Rebuilds the timer from the stored CompleteTime rather than restarting the clock, so the
		/// remaining time is kept. Does nothing unless the mission is in progress.
		/// </summary>
		public void Resume()
		{
			if ( !IsInProgress() )
			{
				return;
			}

			missionTimer = new MissionTimer( CompleteTime, Duration, this );
			missionTimer.TimerCompleted += OnTimerCompleted;

			PlayerController.FireMissionEvent( new MissionEventArgs( this, MissionEventArgs.MissionEventType.Resume ) );
		}


		/// <summary>
		/// Refused only while in progress, so a completed mission can be started again with a fresh
		/// CompleteTime.
		/// </summary>
		public void Start()
		{
			if ( IsInProgress() )
			{
				LogUtils.LogError( "Mission already in progress." );
				return;
			}

			// For example, server time 1000 and Duration 300 give a CompleteTime of 1300.
			CompleteTime = TimerManager.GetServerTimeSeconds() + Duration;
			missionTimer = new MissionTimer( CompleteTime, Duration, this );
			missionTimer.TimerCompleted += OnTimerCompleted;
			
			PlayerController.FireMissionEvent( new MissionEventArgs( this, MissionEventArgs.MissionEventType.Start ) );
		}

		private void OnTimerCompleted( Object sender, EventArgs e )
		{
			PlayerController.FireMissionEvent( new MissionEventArgs( this, MissionEventArgs.MissionEventType.Complete ) );
		}

		/// <summary>
		/// Logs an error and returns false unless IsCompleted holds. Otherwise it grants the
		/// reward, if there is one, and fires Collect.
		/// </summary>
		public Boolean Collect()
		{
			if ( !IsCompleted() )
			{
				LogUtils.LogError( "Mission is not complete so cannot be collected." );
				return false;
			}

			if ( Reward != null )
			{
				Player currentPlayer = Player.GetCurrentPlayer();
				currentPlayer.Controller.GrantReward( Reward, RewardSource.Mission, 1 );
			}

			PlayerController.FireMissionEvent( new MissionEventArgs( this, MissionEventArgs.MissionEventType.Collect ) );
			return true;
		}

		#endregion
		#region INameable

		public string GetName()
		{
			return Name;
		}

		#endregion
		#region IBoost

		/// <summary>
		/// Needs a timer created by Start or Resume, and the timer must allow boosting. In either
		/// failing case it logs a warning and fires no event.
		/// </summary>
		public void Boost(Int64 seconds)
		{
			if(missionTimer == null)
			{
				LogUtils.LogWarning(GetName() + " is not currently upgrading so cannot be boosted.");
				return;
			}

			if(!missionTimer.IsBoostingAllowed())
			{
				LogUtils.LogWarning(GetName() + " cannot be boosted.");
				return;
			}

			missionTimer.Boost(seconds);

			PlayerController.FireMissionEvent(new MissionEventArgs(this, MissionEventArgs.MissionEventType.Boost));

		}

		public BoostType GetBoostType()
		{
			return BoostType.Mission;
		}

		public void ApplyHelp()
		{
		}

		#endregion
		#region Config

		/// <summary>
		/// Falls back to 21600 seconds, six hours, when no server config is loaded.
		/// </summary>
		public static int GetMissionRefreshSeconds()
		{
			ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
			return ( serverConfig != null ) ? serverConfig.GetInteger( "mission_refresh", 21600 ) : 21600;
		}

		/// <summary>
		/// Falls back to 20 when no server config is loaded.
		/// </summary>
		public static int GetMissionMaximum()
		{
			ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
			return ( serverConfig != null ) ? serverConfig.GetInteger( "mission_maximum", 20 ) : 20;
		}

		#endregion
	}
}
