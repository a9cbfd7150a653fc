/*
 * Describes one possible reward with a float chance and a quantity range. Instances come from a
 * mold directly or from Create, which fetches the mold by subtype.
 */
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class RandomReward : GameData
    {
        public RandomReward(string type, string subtype) : base(type, subtype)
        {
        }

        public RandomReward(RandomRewardMold mold) : this(mold.type, mold.subtype)
        {
            // The mold's reward value is cast to Reward. The quantity bounds are copied as given,
            // with no check that the minimum is not above the maximum.
            Reward = (Reward)mold.reward;
            Chance = mold.chance;
            MinQuantity = mold.min_quantity;
            MaxQuantity = mold.max_quantity;
        }

        public Reward Reward { get; set; }
        public float Chance { get; set; }
        public int MinQuantity { get; set; }
        public int MaxQuantity { get; set; }

        public static RandomReward Create(string randomRewardSubtype)
        {
            RandomRewardMold mold = MoldManager.Get().GetMold<RandomRewardMold>(randomRewardSubtype);
            return new RandomReward(mold);
        }
    }
}
