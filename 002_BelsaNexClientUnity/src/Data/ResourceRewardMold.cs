/*
 * Holds a reward wrapped in LazyMold, together with an active flag and a double chance, each set
 * from its own JSON key. DoClone copies the three fields into a new instance.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class ResourceRewardMold : JsonGameMold
    {
        public LazyMold<RewardMold> reward;
        public bool active;
        public double chance;

        public ResourceRewardMold() : base("resource_reward") { }

        public override JsonGameMold CloneNew()
        {
            return new ResourceRewardMold();
        }

        protected override object DoClone()
        {
            return new ResourceRewardMold
            {
                reward = reward,
                active = active,
                chance = chance
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "reward":
                    // Unlike the other reward fields in these molds, this one goes through
                    // LazyMold<RewardMold>.Parse, which receives the MoldManager, the raw JSON
                    // value and isMold.
                    reward = LazyMold<RewardMold>.Parse(moldManager, value, isMold);
                    return;

                case "active":
                    active = (bool) value;
                    return;
                
                case "chance":
                    chance = value.GetDouble();
                    return;
            }

        }
    }
}
