/*
 * Works out a drone's status from two fields rather than storing it. TargetMissionSubtype says
 * whether it is on a mission, and CompleteTime gives the server-second deadline. Missions come
 * from the mold. Start builds a client-side DroneTimer that ends at CompleteTime. Its length is
 * the current mission's Seconds, or the player's recharge stat for a cooldown.
 */
using System.Collections.Generic;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientFramework.Time;

using System;

namespace MeltaTro.Data
{
	public class Drone : GameData
	{
		public enum DroneState
		{
			/// <summary>
			/// Explicit numeric values, so casts to and from int stay stable.
			/// </summary>
			OnCooldown = 0,
			OnMission = 1,
			Waiting = 2,
			Idle = 3
		}

		public List<DroneMission> missions;
		public long? CompleteTime { get; set; }
		public string TargetMissionSubtype { get; set; }

		// Client only
		private GameTimer droneTimer;

		public Drone(string type, string subtype) : base(type, subtype)
		{
			missions = new List<DroneMission>();
		}

		public Drone(DroneMold mold) : this(mold.type, mold.subtype)
		{
			this.CompleteTime = mold.complete_ts;
			GameData.CopyArrayToList(mold.missions, missions);
			this.TargetMissionSubtype = mold.target_mission_subtype;
		}

		public static explicit operator Drone(DroneMold mold)
		{
			if (mold == null) return null;

			return new Drone(mold);
		}

		public GameTimer GetTimer()
		{
			return droneTimer;
		}

		public long GetTimerDuration()
		{
			// The timer accessors return 0 until Start has created a timer.
			return droneTimer == null ? 0 : droneTimer.GetDuration();
		}

		public long GetTimerCompletionTime()
		{
			return droneTimer == null ? 0 : droneTimer.GetCompletionTime();
		}

		public long GetTimerTimeRemaining()
		{
			return droneTimer == null ? 0 : droneTimer.GetTimeRemaining();
		}

		public long GetTimeRemaining()
		{
			if (IsIdle()) return 0;

			// Can go negative once the deadline has passed, e.g. complete 1000 at server time 1010
			// gives -10.
			return CompleteTime.Value - TimerManager.GetServerTimeSeconds();
		}

		public void Start(DroneTimerType droneTimerType)
		{
			long duration = 0;

			if (droneTimerType == DroneTimerType.Mission)
			{
				duration = GetCurrentMission().Seconds;
			}
			else
			{
				Stat stat = Player.GetCurrentPlayer().CalculateStat("drone_recharge_seconds");
				// The stat's computed value is truncated to whole seconds by the cast.
				duration = (long)stat.CalculateValue();
			}

			// CompleteTime must be set before Start. A mission start also needs GetCurrentMission
			// to find a mission.
			droneTimer = new DroneTimer(CompleteTime.Value, duration, droneTimerType);
			droneTimer.TimerCompleted += OnTimerCompleted;
		}

		public void Resume(DroneTimerType droneTimerType)
		{
			Start(droneTimerType);
		}

		public void OnTimerCompleted(object sender, EventArgs e)
		{

		}

		public bool IsOnCooldown()
		{
			return TargetMissionSubtype == null && GetTimeRemaining() > 0;
		}

		public bool IsOnMission()
		{
			return TargetMissionSubtype != null && GetTimeRemaining() > 0;
		}

		public bool IsIdle()
		{
			return TargetMissionSubtype == null && !CompleteTime.HasValue;
		}

		public bool IsWaitingWithReward()
		{
			return TargetMissionSubtype != null && GetTimeRemaining() <= 0;
		}

		public DroneMission GetCurrentMission()
		{
			// First mission whose Subtype equals the target, or null when none does or no target
			// is set.
			return missions.Find(m => m.Subtype == TargetMissionSubtype);
		}

		public DroneState GetState()
		{
			// Checked in order. A drone with no target whose CompleteTime has passed matches none
			// of the checks, so it falls through to Idle.
			if (IsOnCooldown())
			{
				return DroneState.OnCooldown;
			}
			else if (IsOnMission())
			{
				return DroneState.OnMission;
			}
			else if (IsWaitingWithReward())
			{
				return DroneState.Waiting;
			}
			return DroneState.Idle;
		}
	}
}
