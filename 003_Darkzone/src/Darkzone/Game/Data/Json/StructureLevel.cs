/*
 * Describes one level of a structure: its requirements and costs, power and capacities, rewards,
 * stats, currency amounts, production and structure allowances. It is parsed from JSON and turned
 * into a StructureLevel through the explicit cast that Convert uses. OnParseKey fills each known
 * key, reading the nested arrays and the three reward objects with this level's isMold flag.
 * StructureLevelMoldExtensions adds a lookup over the parsed stats, which can find a match only
 * after a "stats" key has been parsed.
 */
namespace Darkzone.Game.Data.Json
{
    using BelsaNex.ClientUnity.Data;
    using LitJson;

    public class StructureLevelMold : JsonGameMold
    {
        #region Variables

        public RequirementMold[] requirements;

        public CostMold[] costs;

        public long power;

        public int upgrade_cost;

        public int unit_capacity;

        public int production_capacity;

        public int static_unit_capacity;

        public int attack;

        public RewardMold reward;

        public RewardMold destruction_reward;

        public RewardMold demolition_reward;

        public RandomRewardMold[] execute_rewards;

        public StatMold[] stats;

        public CurrencyMold[] generate;

        public CurrencyMold[] limit;

        public CurrencyMold[] storage;

        public UnitMold[] production;

        public CurrencyMold[] protection;

        public StructureAllowanceMold[] structure_allowances;

        #endregion Variables

        public StructureLevelMold() : base("structure_level")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new StructureLevelMold();
        }

        protected override object DoClone()
        {
            // Only references are copied, so the clone shares the original's arrays and its three
            // RewardMold objects. Changing a nested mold through either one shows in both.
            return new StructureLevelMold
            {
                requirements = requirements,
                costs = costs,
                power = power,
                upgrade_cost = upgrade_cost,
                unit_capacity = unit_capacity,
                production_capacity = production_capacity,
                static_unit_capacity = static_unit_capacity,
                attack = attack,
                reward = reward,
                demolition_reward = demolition_reward,
                destruction_reward = destruction_reward,
                execute_rewards = execute_rewards,
                stats = stats,
                generate = generate,
                limit = limit,
                storage = storage,
                production = production,
                protection = protection,
                structure_allowances = structure_allowances
            };
        }

        /// <summary>
        /// Uses the explicit cast below, whose null branch cannot apply here because this is never
        /// null.
        /// </summary>
        public override GameData Convert()
        {
            return (StructureLevel)this;
        }

        public static explicit operator StructureLevel(StructureLevelMold structureLevelData)
        {
            if (structureLevelData == null)
            {
                return null;
            }
            return new StructureLevel(structureLevelData);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "requirements":
                    // requirements names its element type as a type argument. costs and the later
                    // arrays pass their current field value to ParseBaseObjectArray instead.
                    requirements = value.ParseBaseObjectArray<RequirementMold>(isMold);
                    break;
                case "costs":
                    costs = value.ParseBaseObjectArray(costs, isMold);
                    break;
                case "upgrade_cost":
                    upgrade_cost = (int)value;
                    break;
                case "power":
                    power = value.GetLong();
                    break;
                case "unit_capacity":
                    unit_capacity = (int)value;
                    break;
                case "production_capacity":
                    production_capacity = (int)value;
                    break;
                case "static_unit_capacity":
                    static_unit_capacity = (int)value;
                    break;
                case "attack":
                    attack = (int)value;
                    break;
                case "reward":
                    // The three rewards are single objects parsed with ParseBaseObject and isMold,
                    // unlike the array fields around them.
                    reward = value.ParseBaseObject<RewardMold>(isMold);
                    break;
                case "destruction_reward":
                    destruction_reward = value.ParseBaseObject<RewardMold>(isMold);
                    break;
                case "demolition_reward":
                    demolition_reward = value.ParseBaseObject<RewardMold>(isMold);
                    break;
                case "execute_rewards":
                    execute_rewards = value.ParseBaseObjectArray(execute_rewards, isMold);
                    break;
                case "generate":
                    generate = value.ParseBaseObjectArray(generate, isMold);
                    break;
                case "limit":
                    limit = value.ParseBaseObjectArray(limit, isMold);
                    break;
                case "storage":
                    storage = value.ParseBaseObjectArray(storage, isMold);
                    break;
                case "production":
                    production = value.ParseBaseObjectArray(production, isMold);
                    break;
                case "protection":
                    protection = value.ParseBaseObjectArray(protection, isMold);
                    break;
                case "stats":
                    stats = value.ParseBaseObjectArray(stats, isMold);
                    break;
                case "structure_allowances":
                    structure_allowances = value.ParseBaseObjectArray(structure_allowances, isMold);
                    break;
            }
        }
    }

    public static class StructureLevelMoldExtensions
    {
        /// <summary>
        /// Returns the first stat whose subtype equals the given one, using ordinal string
        /// comparison. For example, with stats whose subtypes are "a", null, "b", "b", asking for
        /// "b" returns the third entry. Asking for "c" returns null without writing a log entry.
        /// </summary>
        public static StatMold GetStatBySubtype(this StructureLevelMold structureLevelMold, string subtype)
        {
            // A null stats array and a null subtype are each logged as errors and give null.
            // Callers therefore cannot tell these cases from a missing stat by the return value
            // alone.
            if (structureLevelMold.stats == null)
            {
                LogUtils.LogError("Stats array for this structure level is null");
                return null;
            }

            if (subtype == null)
            {
                LogUtils.LogError("Subtype is null");
                return null;
            }

            foreach (var statMold in structureLevelMold.stats)
            {
                // Null entries and entries with a null subtype are skipped rather than compared,
                // so a stats array with gaps does not throw.
                if (statMold != null && statMold.subtype != null && statMold.subtype.Equals(subtype))
                    return statMold;
            }

            return null;
        }
    }
}
