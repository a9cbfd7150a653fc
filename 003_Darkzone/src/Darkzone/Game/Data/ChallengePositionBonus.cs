/*
 * Pairs a reward with a range of positions bounded by MinPosition and MaxPosition, filled from its
 * mold. Nothing here checks that the minimum lies below the maximum.
 */
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class ChallengePositionBonus : GameData 
    {
        public ChallengePositionBonus(string type, string subtype) : base(type, subtype)
        {
        }

        public ChallengePositionBonus(ChallengePositionBonusMold mold) : this(mold.type, mold.subtype)
        {
            // The mold's reward value is cast to Reward.
            Reward = (Reward)mold.reward;
            MaxPosition = mold.max_position;
            MinPosition = mold.min_position;
        }

        public Reward Reward { get; set; }
        public int MaxPosition { get; set; }
        public int MinPosition { get; set; }
    }
}
