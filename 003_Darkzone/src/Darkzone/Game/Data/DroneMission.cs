/*
 * Describes one drone mission: its category, its length in Seconds, and seven lists of random
 * rewards, one per tier, filled from the matching mold arrays. Drone uses Seconds for mission
 * timers.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Util;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class DroneMission : GameData
    {
        /// <summary>
        /// Creates every tier list empty so the mold constructor can copy into them and a mission
        /// built without a mold still has non-null lists.
        /// </summary>
        public DroneMission(string type, string subtype) : base(type, subtype) {
            this.tier1Rewards = new List<RandomReward>();
            this.tier2Rewards = new List<RandomReward>();
            this.tier3Rewards = new List<RandomReward>();
            this.tier4Rewards = new List<RandomReward>();
            this.tier5Rewards = new List<RandomReward>();
            this.tier6Rewards = new List<RandomReward>();
            this.tier7Rewards = new List<RandomReward>();
        }

        public DroneMission(DroneMissionMold mold) : this(mold.type, mold.subtype)
        {
            // Casts the mold's numeric category straight to the enum, so the numbers must line up
            // with DroneMissionCategory's values.
            this.Category = (DroneMissionCategory)mold.category;
            this.Seconds = mold.seconds;
            
            CopyArrayToList(mold.tier1_rewards, this.tier1Rewards);
            CopyArrayToList(mold.tier2_rewards, this.tier2Rewards);
            CopyArrayToList(mold.tier3_rewards, this.tier3Rewards);
            CopyArrayToList(mold.tier4_rewards, this.tier4Rewards);
            CopyArrayToList(mold.tier5_rewards, this.tier5Rewards);
            CopyArrayToList(mold.tier6_rewards, this.tier6Rewards);
            CopyArrayToList(mold.tier7_rewards, this.tier7Rewards);
        }

        public DroneMissionCategory Category { get; set; }
        public List<RandomReward> tier1Rewards;
        public List<RandomReward> tier2Rewards;
        public List<RandomReward> tier3Rewards;
        public List<RandomReward> tier4Rewards;
        public List<RandomReward> tier5Rewards;
        public List<RandomReward> tier6Rewards;
        public List<RandomReward> tier7Rewards;
        public int Seconds { get; set; }
    }
}
