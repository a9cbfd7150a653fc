/*
 * Holds one reward with a double chance and a minimum and maximum quantity, parsed from JSON key
 * by key. DoClone copies all four fields, and CloneNew gives a blank instance.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class RandomRewardMold : JsonGameMold
    {
        public RewardMold reward;
        /// <summary>
        /// Stored exactly as GetDouble returns it, with no range check here.
        /// </summary>
        public double chance;
        /// <summary>
        /// The two bounds are never checked against each other, so a min_quantity larger than
        /// max_quantity is kept as read.
        /// </summary>
        public int min_quantity;
        public int max_quantity;

        public RandomRewardMold() : base("random_reward") { }

        public override JsonGameMold CloneNew()
        {
            return new RandomRewardMold();
        }

        protected override object DoClone()
        {
            return new RandomRewardMold
            {
                reward = reward,
                chance = chance,
                min_quantity = min_quantity,
                max_quantity = max_quantity
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "reward":
                    reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
                    break;

                case "chance":
                    chance = value.GetDouble();
                    break;

                case "min_quantity":
                    min_quantity = (int) value;
                    break;

                case "max_quantity":
                    max_quantity = (int) value;
                    break;
            }
        }
    }
}
