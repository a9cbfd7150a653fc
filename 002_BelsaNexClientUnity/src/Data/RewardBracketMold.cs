/*
 * Holds a minimum and maximum core level along with the rewards array attached to that range, each
 * parsed from its JSON key. DoClone copies all three fields and shares the rewards array.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class RewardBracketMold : JsonGameMold
    {
        /// <summary>
        /// Both bounds are stored as read. Nothing here checks that min_core_level does not exceed
        /// max_core_level, or decides whether the range includes its ends.
        /// </summary>
        public int min_core_level;
        public int max_core_level;
        public RewardMold[] rewards;

        public RewardBracketMold() : base("reward_bracket") { }

        public override JsonGameMold CloneNew()
        {
            return new RewardBracketMold();
        }

        protected override object DoClone()
        {
            return new RewardBracketMold
            {
                min_core_level = min_core_level,
                max_core_level = max_core_level,
                rewards = rewards
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "min_core_level":
                    min_core_level = (int)value;
                    break;

                case "max_core_level":
                    max_core_level = (int)value;
                    break;

                case "rewards":
                    rewards = value.ParseBaseObjectArray<RewardMold>(moldManager, isMold);
                    break;
            }
        }
    }
}
