/*
 * Describes one objective level by a reward, a power value and a list of requirements. Reward is
 * built with ParseBaseObject and requirements with ParseBaseObjectArray, both given the caller's
 * MoldManager. Power is read through GetLong. DoClone shares the reward object and the
 * requirements array with the source.
 */
using UnityEngine;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class ObjectiveLevelMold : JsonGameMold
    {
        public RewardMold reward;
        public long power;
        /// <summary>
        /// Null when the JSON has no "requirements" key, so readers must check it before iterating.
        /// </summary>
        public RequirementMold[] requirements;

        public ObjectiveLevelMold()
            : base("objective_level")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new ObjectiveLevelMold();
        }

        protected override object DoClone()
        {
            return new ObjectiveLevelMold()
            {
                reward = this.reward,
                power = this.power,
                requirements = this.requirements,
            }
            ;
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "reward":
                    reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
                    break;

                case "power":
                    power = value.GetLong();
                    break;

                case "requirements":
                    requirements = value.ParseBaseObjectArray<RequirementMold>(moldManager, isMold);
                    break;

                default:
                    break;
            }
            ;
        }

    }
}
