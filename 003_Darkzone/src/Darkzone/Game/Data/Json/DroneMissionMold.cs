/*
 * Describes a drone mission with a nested category, a seconds value and seven separate tiers of
 * random rewards, parsed from JSON and converted into a DroneMission game object. Each tier key
 * maps to its own RandomRewardMold array. DroneMold parses its "missions" key into an array of
 * these molds.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class DroneMissionMold : JsonGameMold
    {
        public DroneMissionCategoryMold category;
        /// <summary>
        /// Read with a plain int cast, which throws unless LitJson stored the number as an int.
        /// </summary>
        public int seconds;
        public RandomRewardMold[] tier1_rewards;
        public RandomRewardMold[] tier2_rewards;
        public RandomRewardMold[] tier3_rewards;
        public RandomRewardMold[] tier4_rewards;
        public RandomRewardMold[] tier5_rewards;
        public RandomRewardMold[] tier6_rewards;
        public RandomRewardMold[] tier7_rewards;

        public DroneMissionMold() : base("drone_mission") {
        }

        public override JsonGameMold CloneNew() {
            return new DroneMissionMold();
        }

        /// <summary>
        /// The category and the seven reward arrays are assigned by reference, so a clone shares
        /// them with its source.
        /// </summary>
        protected override object DoClone() {
            return new DroneMissionMold() {
                category = category,
                seconds = seconds,
                tier1_rewards = tier1_rewards,
                tier2_rewards = tier2_rewards,
                tier3_rewards = tier3_rewards,
                tier4_rewards = tier4_rewards,
                tier5_rewards = tier5_rewards,
                tier6_rewards = tier6_rewards,
                tier7_rewards = tier7_rewards
            };
        }

        public override GameData Convert() {
            return (DroneMission)this;
        }

        public static explicit operator DroneMission(DroneMissionMold mold) {
            if (mold == null) {
                return null;
            }
            return new DroneMission(mold);
        }

        /// <summary>
        /// A tier whose key is absent stays null rather than becoming an empty array. Code reading
        /// tier5_rewards, for example, has to allow for null when the JSON lists fewer tiers.
        /// </summary>
        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "category":
					category = value.ParseBaseObject<DroneMissionCategoryMold>(isMold);
					break;
                case "seconds":
					seconds = (int)value;
					break;
                // The seven tier cases differ only in key and target field. Adding a tier needs a
                // field, a DoClone line and a case here.
                case "tier1_rewards":
					tier1_rewards = value.ParseBaseObjectArray(tier1_rewards, isMold);
					break;
                case "tier2_rewards":
					tier2_rewards = value.ParseBaseObjectArray(tier2_rewards, isMold);
					break;
                case "tier3_rewards":
					tier3_rewards = value.ParseBaseObjectArray(tier3_rewards, isMold);
					break;
                case "tier4_rewards":
					tier4_rewards = value.ParseBaseObjectArray(tier4_rewards, isMold);
					break;
                case "tier5_rewards":
					tier5_rewards = value.ParseBaseObjectArray(tier5_rewards, isMold);
					break;
                case "tier6_rewards":
					tier6_rewards = value.ParseBaseObjectArray(tier6_rewards, isMold);
					break;
                case "tier7_rewards":
					tier7_rewards = value.ParseBaseObjectArray(tier7_rewards, isMold);
					break;
            }
        }
    }
}
