/*
 * Groups a list of rewards with a minimum and maximum core level read from a RewardBracketMold.
 * The chained constructor creates the list before the mold's rewards are copied into it.
 */
namespace Darkzone.Game.Data
{
    using Darkzone.Game.Data.Json;
    using BelsaNex.ClientUnity.Data;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class RewardBracket : GameData
    {
        public List<Reward> rewards;

        public RewardBracket(string type, string subtype) : base(type, subtype)
        {
            this.rewards = new List<Reward>();
        }

        public RewardBracket(RewardBracketMold mold) : this(mold.type, mold.subtype)
        {
            this.MinCoreLevel = mold.min_core_level;
            this.MaxCoreLevel = mold.max_core_level;
            GameData.CopyArrayToList<RewardMold, Reward>(mold.rewards, this.rewards);
        }

        /// <summary>
        /// Both bounds are stored as given, and nothing here compares them or chooses a bracket.
        /// </summary>
        public int MinCoreLevel { get; set; }

        public int MaxCoreLevel { get; set; }
    }
}
