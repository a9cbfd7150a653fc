/*
 * Pairs a minimum and a maximum core level with an array of rewards, parsed from JSON and
 * converted into a RewardBracket game object.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class RewardBracketMold : JsonGameMold
    {
        public int min_core_level;
        public int max_core_level;
        public RewardMold[] rewards;

        public RewardBracketMold() : base("reward_bracket") {
        }

        public override JsonGameMold CloneNew() {
            return new RewardBracketMold();
        }

        protected override object DoClone() {
            // The rewards array is shared by reference, while the two level bounds are copied by
            // value.
            return new RewardBracketMold() {
                min_core_level = min_core_level,
                max_core_level = max_core_level,
                rewards = rewards
            };
        }

        public override GameData Convert() {
            return (RewardBracket)this;
        }

        public static explicit operator RewardBracket(RewardBracketMold mold) {
            if (mold == null) {
                return null;
            }
            return new RewardBracket(mold);
        }

        /// <summary>
        /// Missing level keys leave 0, so a bracket with only "max_core_level": 10 has a minimum of
        /// 0. A missing "rewards" key leaves the array null.
        /// </summary>
        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "min_core_level":
					min_core_level = (int)value;
					break;
                case "max_core_level":
					max_core_level = (int)value;
					break;
                case "rewards":
					rewards = value.ParseBaseObjectArray(rewards, isMold);
					break;
            }
        }
    }
}
