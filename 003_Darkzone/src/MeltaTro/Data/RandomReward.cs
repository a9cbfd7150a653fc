/*
 * Describes one reward option with its selection chance and quantity range, copied from a
 * RandomRewardMold. Instances come from the explicit cast, which maps a null mold to null, or from
 * Create. Create fetches the mold by subtype from MoldManager, and if no mold is found it logs an
 * error and returns null.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class RandomReward : GameData
    {
        public RandomReward(string type, string subtype)
         : base(type, subtype)
        {
        }

        public RandomReward(RandomRewardMold mold)
         : this(mold.type, mold.subtype)
        {
            // Turns the mold's reward into a Reward through an explicit cast, unlike
            // ResourceReward, which wraps its reward instead.
            Reward      = (Reward) mold.reward;

            // The chance that this reward will appear during selection.
            Chance      = mold.chance;

            // Minimum quantity of the reward to receive
            MinQuantity = mold.min_quantity;

            // Maximum quantity of the reward to receive
            MaxQuantity = mold.max_quantity;
        }

        public Reward Reward
        {
            get;
            set;
        }

        public double Chance
        {
            get;
            set;
        }

        public int MinQuantity
        {
            get;
            set;
        }

        public int MaxQuantity
        {
            get;
            set;
        }

        public static explicit operator RandomReward(RandomRewardMold mold) 
        {
            if (mold == null)
            {
                return null;
            }

            return new RandomReward(mold);
        }

        public static RandomReward Create(string randomRewardSubtype)
        {
            RandomRewardMold randomRewardMold = MoldManager.Get().GetMold<RandomRewardMold>(randomRewardSubtype);

            // Callers of Create must handle the null return, and the logged message names the
            // subtype that was not found.
            if (randomRewardMold == null)
            {
                LogUtils.LogError("Missing random reward: "+ randomRewardSubtype);
                return null;
            }

            return new RandomReward(randomRewardMold);
        }
    }
}
