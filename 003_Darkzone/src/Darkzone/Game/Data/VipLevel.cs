/*
 * Holds one VIP tier loaded from a mold: the points required, the instant-finish seconds, a reward
 * cast from the mold, and lists of stats and mission categories. Stat lookup by subtype goes
 * through the list's Get extension.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Config.Game;
using Darkzone.Game.Data.Json;
using UnityEngine;

namespace Darkzone.Game.Data
{
    public class VipLevel : BelsaNex.ClientUnity.Data.GameData
    {
        public long PointsRequired { get; set; }
        public int InstantFinishSeconds;
        public Reward Reward;

        private List<Stat> stats;
        private List<MissionCategory> missionGenerate;

        public VipLevel(string type, string subtype) : base(type, subtype) 
        {
            // The lists are allocated here, so the mold copies have targets and the getters never
            // return null.
            this.stats = new List<Stat>();
            this.missionGenerate = new List<MissionCategory>();
        }
        
        public VipLevel(VipLevelMold level) : this(level.type,level.subtype)
        {
            this.PointsRequired = level.points_required;
            this.InstantFinishSeconds = level.instant_finish_seconds;
            this.Reward = (Reward)level.reward;

            CopyArrayToList(level.stats, this.stats);
            CopyArrayToList(level.mission_generate, this.missionGenerate);
        }

        public Stat GetStat(string subtype)
        {
            return this.stats.Get(subtype);
        }

        /// <summary>
        /// Returns the internal list itself, so a caller that changes it changes this level's
        /// stats.
        /// </summary>
        public List<Stat> GetStats()
        {
            return this.stats;
        }

        public List<MissionCategory> GetMissionGenerate()
        {
            return this.missionGenerate;
        }
    }
}
