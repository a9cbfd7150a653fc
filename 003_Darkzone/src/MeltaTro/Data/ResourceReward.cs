/*
 * Holds a resource reward with an active flag and a chance, copied from a ResourceRewardMold. The
 * mold's reward is wrapped in a LazyInstance typed with Reward and RewardMold, rather than cast
 * directly to Reward.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class ResourceReward : GameData
    {
        public ResourceReward(string type, string subtype)
         : base(type, subtype) 
        {
        }

        public ResourceReward(ResourceRewardMold mold)
         : this(mold.type, mold.subtype)
        {
            Reward = new LazyInstance<Reward, RewardMold>(mold.reward);
            
            Active = mold.active;
            Chance = mold.chance;
        }

        public LazyInstance<Reward, RewardMold> Reward
        {
            get; 
            set;
        }
		public bool Active
        {
			get;
			set;
		}
        public double Chance
        {
            get;
            set;
        }

        // Converts the Mold -> Data
        public static explicit operator ResourceReward(ResourceRewardMold mold)
        {
            // A null mold casts to null, because the constructor would throw when it reads
            // mold.type.
            if (mold == null)
            {
                return null;
            }

            return new ResourceReward(mold);
        }
    }
}
