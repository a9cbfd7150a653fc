/*
 * Describes one level of a research entry: requirements and costs arrays, power, upgrade cost, a
 * reward, stats, a cooldown and buffs, each parsed from its JSON key. The nested arrays and the
 * reward go through ParseBaseObjectArray or ParseBaseObject, using the caller's MoldManager and
 * the inherited isMold flag. DoClone copies all eight fields, so the four arrays are shared
 * between the source and the clone.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class ResearchLevelMold : JsonGameMold
    {
        public RequirementMold[] requirements;
        public CostMold[] costs;
        /// <summary>
        /// power is read as a long through GetLong, while upgrade_cost and cooldown are ints taken
        /// by a direct cast.
        /// </summary>
        public long power;
        public int upgrade_cost;
        public RewardMold reward;
        public StatMold[] stats;
        public int cooldown;
        public BuffMold[] buffs;

        public ResearchLevelMold() : base("research_level") { }

        public override JsonGameMold CloneNew()
        {
            return new ResearchLevelMold();
        }

        protected override object DoClone()
        {
            return new ResearchLevelMold
            {
                requirements = requirements,
                costs = costs,
                power = power,
                upgrade_cost = upgrade_cost,
                reward = reward,
                stats = stats,
                cooldown = cooldown,
                buffs = buffs,
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                // An array key missing from the JSON leaves its field null, so code that reads
                // requirements, costs, stats or buffs must handle null as well as an empty array.
                case "requirements":
                    requirements = value.ParseBaseObjectArray<RequirementMold>(moldManager, isMold);
                    break;

                case "costs":
                    costs = value.ParseBaseObjectArray<CostMold>(moldManager, isMold);
                    break;

                case "upgrade_cost":
                    upgrade_cost = (int) value;
                    break;

                case "power":
                    power = value.GetLong();
                    break;

                case "reward":
                    reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
                    break;

                case "stats":
                    stats = value.ParseBaseObjectArray<StatMold>(moldManager, isMold);
                    break;

                case "cooldown":
                    cooldown = (int) value;
                    break;

                case "buffs":
                    buffs = value.ParseBaseObjectArray<BuffMold>(moldManager, isMold);
                    break;
            }
        }
    }
}
