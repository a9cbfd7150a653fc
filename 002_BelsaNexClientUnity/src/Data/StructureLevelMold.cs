/*
 * Describes one level of a structure as read from JSON. It holds requirements and costs, power and
 * capacity numbers, four reward bundles, random execute rewards, stats, currency arrays for
 * generation, limits, storage and protection, unit production, structure allowances and
 * attributes. OnParseKey routes each key to one field and parses nested objects and arrays through
 * the mold manager, passing on the inherited isMold flag. GetAttack reads one attribute from the
 * parsed attributes, and the GetStatBySubtype extension searches stats, so both return nothing
 * useful until parsing has filled those arrays.
 */
using BelsaNex.ClientFramework;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
    public class StructureLevelMold : JsonGameMold {
        public RequirementMold[] requirements;
        public CostMold[] costs;
        public long power;
        public int upgrade_cost;
        public int unit_capacity;
        public int production_capacity;
        public int static_unit_capacity;
        /// <summary>
        /// The four RewardMold bundles are kept separately, and each stays null when its key is
        /// absent, so readers must null-check before use.
        /// </summary>
        public RewardMold reward;
        public RewardMold destruction_reward;
        public RewardMold demolition_reward;
        public RewardMold friend_collect_reward;
        public RandomRewardMold[] execute_rewards;
        public StatMold[] stats;
        public CurrencyMold[] generate;
        public CurrencyMold[] limit;
        public CurrencyMold[] storage;
        public UnitMold[] production;
        public CurrencyMold[] protection;
        public StructureAllowanceMold[] structure_allowances;
        public AttributeMold[] attributes;

        public StructureLevelMold() : base("structure_level") {
            
        }

        /// <summary>
        /// Returns the value of the entry found by attributes.Get("attack"). It returns 0 when the
        /// array is null or the lookup yields null, so a level with no attack attribute reads as 0
        /// attack rather than failing.
        /// </summary>
        public int GetAttack() {
            var attackMold = attributes != null ? attributes.Get("attack") : null;
            return attackMold != null ? attackMold.value : 0;
        }
        
        public override JsonGameMold CloneNew() {
            return new StructureLevelMold();
        }

        /// <summary>
        /// Shallow copy: all eleven arrays and the four reward objects are the same instances as in
        /// the original, so changing a stat or currency entry on a clone also changes this level.
        /// </summary>
        protected override object DoClone() {
            return new StructureLevelMold {
                requirements = requirements,
                costs = costs,
                power = power,
                upgrade_cost = upgrade_cost,
                unit_capacity = unit_capacity,
                production_capacity = production_capacity,
                static_unit_capacity = static_unit_capacity,
                reward = reward,
                demolition_reward = demolition_reward,
                destruction_reward = destruction_reward,
                friend_collect_reward = friend_collect_reward,
                execute_rewards = execute_rewards,
                stats = stats,
                generate = generate,
                limit = limit,
                storage = storage,
                production = production,
                protection = protection,
                structure_allowances = structure_allowances,
                attributes = attributes
            };
        }

        /// <summary>
        /// Scalars use strict casts or GetLong, and every object or array key parses into its
        /// declared mold type; the four reward keys share the same RewardMold parsing.
        /// </summary>
        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
            switch (key) {
                case "requirements":
                    requirements = value.ParseBaseObjectArray<RequirementMold>(moldManager, isMold);
                    break;

                case "costs":
                    costs = value.ParseBaseObjectArray<CostMold>(moldManager, isMold);
                    break;

                case "power":
                    // power is the only 64-bit number here; the cost and capacity fields below use
                    // the int cast, which throws if the JSON number is held as anything but an
                    // int.
                    power = value.GetLong();
                    break;

                case "upgrade_cost":
                    upgrade_cost = (int) value;
                    break;

                case "unit_capacity":
                    unit_capacity = (int) value;
                    break;

                case "production_capacity":
                    production_capacity = (int) value;
                    break;

                case "static_unit_capacity":
                    static_unit_capacity = (int) value;
                    break;

                case "reward":
                    reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
                    break;

                case "destruction_reward":
                    destruction_reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
                    break;

                case "demolition_reward":
                    demolition_reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
                    break;

                case "friend_collect_reward":
                    friend_collect_reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
                    break;

                case "execute_rewards":
                    execute_rewards = value.ParseBaseObjectArray<RandomRewardMold>(moldManager, isMold);
                    break;

                case "stats":
                    stats = value.ParseBaseObjectArray<StatMold>(moldManager, isMold);
                    break;

                case "generate":
                    generate = value.ParseBaseObjectArray<CurrencyMold>(moldManager, isMold);
                    break;

                // generate, limit, storage and protection all parse into CurrencyMold arrays and
                // differ only by key, so swapping a case label would silently move data between
                // them.
                case "limit":
                    limit = value.ParseBaseObjectArray<CurrencyMold>(moldManager, isMold);
                    break;

                case "storage":
                    storage = value.ParseBaseObjectArray<CurrencyMold>(moldManager, isMold);
                    break;

                case "production":
                    production = value.ParseBaseObjectArray<UnitMold>(moldManager, isMold);
                    break;

                case "protection":
                    protection = value.ParseBaseObjectArray<CurrencyMold>(moldManager, isMold);
                    break;

                case "structure_allowances":
                    structure_allowances = value.ParseBaseObjectArray<StructureAllowanceMold>(moldManager, isMold);
                    break;

                case "attributes":
                    attributes = value.ParseBaseObjectArray<AttributeMold>(moldManager, isMold);
                    break;
            }
        }
    }
}
