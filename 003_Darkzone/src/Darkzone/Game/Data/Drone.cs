/*
 * Models a drone that runs missions from its own list and recharges between them. Its state comes
 * from two server fields: TargetMissionSubtype and CompleteTime, an absolute server time in
 * seconds. A set target means a mission is running or, once CompleteTime has passed, waiting with
 * a reward. No target with a future CompleteTime means cooldown. Start and Resume build a
 * DroneTimer toward CompleteTime whose length is the mission's seconds or the player's
 * drone_recharge_seconds stat.
 */
using System.Collections.Generic;
using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientFramework.Time;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class Drone : GameData
    {
        public List<DroneMission> missions;
        private GameTimer droneTimer;
        public enum DroneState
        {
            OnCooldown,
            OnMission,
            Waiting,
            Idle
        }
        public Drone(string type, string subtype) : base(type, subtype)
        {
            this.missions = new List<DroneMission>();
        }

        public Drone(DroneMold mold) : this(mold.type, mold.subtype)
        {
            this.CompleteTime = mold.complete_ts;
            CopyArrayToList(mold.missions, this.missions);
            this.TargetMissionSubtype = mold.target_mission_subtype;
        }

        public long? CompleteTime { get; set; }
        public string TargetMissionSubtype { get; set; }

        public GameTimer GetTimer()
        {
            return this.droneTimer;
        }
        public long GetTimerDuration()
        {
            return (this.droneTimer != null) ? this.droneTimer.GetDuration() : 0;
        }
        public long GetTimerCompletionTime()
        {
            return (this.droneTimer != null) ? this.droneTimer.GetCompletionTime() : 0;
        }
        public long GetTimerTimeRemaining()
        {
            return (this.droneTimer != null) ? this.droneTimer.GetTimeRemaining() : 0;
        }
        /// <summary>
        /// Returns 0 for an idle drone. Otherwise it needs CompleteTime to have a value and goes
        /// negative once that time has passed; CompleteTime 500 at server time 520 gives -20.
        /// </summary>
        public long GetTimeRemaining()
        {
            if (this.IsIdle())
            {
                return 0;
            }
            long remaining = this.CompleteTime.Value - TimerManager.GetServerTimeSeconds();
            return remaining;
        }

        /// <summary>
        /// For a mission timer, TargetMissionSubtype must match an entry in missions, and in both
        /// cases CompleteTime must be set.
        /// </summary>
        public void Start(DroneTimerType droneTimerType)
        {
            long seconds = 0;
            if (droneTimerType == DroneTimerType.Mission)
                seconds = this.GetCurrentMission().Seconds;
            else
            {
                Stat stat = Player.GetCurrentPlayer().CalculateStat("drone_recharge_seconds");
                seconds = (long)stat.CalculateValue();
            }
            this.droneTimer = new DroneTimer(this.CompleteTime.Value, seconds, droneTimerType);
            this.droneTimer.TimerCompleted += this.OnTimerCompleted;
        }

        /// <summary>
        /// Builds the timer exactly as Start does, from the same CompleteTime and length.
        /// </summary>
        public void Resume(DroneTimerType droneTimerType)
        {
            long seconds = 0;
            if (droneTimerType == DroneTimerType.Mission)
                seconds = this.GetCurrentMission().Seconds;
            else
            {
                Stat stat = Player.GetCurrentPlayer().CalculateStat("drone_recharge_seconds");
                seconds = (long)stat.CalculateValue();
            }
            this.droneTimer = new DroneTimer(this.CompleteTime.Value, seconds, droneTimerType);
            this.droneTimer.TimerCompleted += this.OnTimerCompleted;
        }

        public void OnTimerCompleted(object sender, EventArgs e)
        {
        }

        public bool IsOnCooldown()
        {
            return (this.TargetMissionSubtype == null) && (this.GetTimeRemaining() > 0);
        }
        public bool IsOnMission()
        {
            return (this.TargetMissionSubtype != null) && (this.GetTimeRemaining() > 0);
        }
        public bool IsIdle()
        {
            return (this.TargetMissionSubtype == null) && (!this.CompleteTime.HasValue);
        }
        public bool IsWaitingWithReward()
        {
            // Covers both a zero and a negative remaining time, so a drone with a target stays in
            // this state until the target is cleared.
            return (this.TargetMissionSubtype != null) && (!(this.GetTimeRemaining() > 0));
        }
        public DroneMission GetCurrentMission()
        {
            DroneMission currentMission = this.missions.Find(m => m.Subtype == this.TargetMissionSubtype);
            return currentMission;
        }
        /// <summary>
        /// The checks run in this order. A drone with no target whose CompleteTime has already
        /// passed matches none of the first three and reports Idle, even though IsIdle is false for
        /// it. No target and a CompleteTime 30 seconds ahead gives OnCooldown.
        /// </summary>
        public DroneState GetState()
        {
            if (this.IsOnCooldown())
            {
                return DroneState.OnCooldown;
            }
            else if (this.IsOnMission())
            {
                return DroneState.OnMission;
            }
            else if (this.IsWaitingWithReward())
            {
                return DroneState.Waiting;
            }
            else
            {
                return DroneState.Idle;
            }
        }
    }
}
