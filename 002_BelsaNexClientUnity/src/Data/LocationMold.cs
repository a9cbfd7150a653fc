/*
 * Describes a location read from JSON by mapping each known key onto a public field. Scalars come
 * through LitJson casts or the GetInt, GetLong, GetDouble, GetString and GetBoolean helpers.
 * Nested rewards, currencies, units, zones, buffs and tiles come through ParseBaseObject and
 * ParseBaseObjectArray with the manager and the instance's isMold flag. Unknown keys fall through
 * the switch, so a field missing from the JSON keeps its current value, which on a new instance is
 * 0, false or null. DoClone makes a shallow copy, GetUnitsTotalHealth folds the parsed units into
 * one number, and GetName serves INameable.
 */
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class LocationMold : JsonGameMold, INameable
    {
        /// <summary>
        /// Stored as a long, like the timestamps and realm, so it can hold values beyond the int
        /// range.
        /// </summary>
        public long uid;
        public int level;
        public int spawn_amount;
        /// <summary>
        /// The only fractional field here; it is read with GetDouble rather than a cast.
        /// </summary>
        public double spawn_chance;
        public bool cron_activate;
        public int required_carrier_level;
        public int required_carrier_rarity;
        public bool expire_on_empty;
        public int min_duration;
        public int points_required;
        public int activate_cooldown;
        public int secure_seconds;
        /// <summary>
        /// Kept as the raw string; nothing in this class resolves it to another mold.
        /// </summary>
        public string spawn_on_destroy;
        public RewardMold reward;
        public CacheMold cache;
        public int max_duration;
        public bool singular_control;
        public bool neutralize;
        public long last_alliance_uid;
        public bool require_alliance;
        public RaceMold race;
        /// <summary>
        /// The four timestamps (last_active_ts, lock_ts, expire_ts and created_ts) are longs read
        /// through GetLong(false), and no unit is fixed in this class.
        /// </summary>
        public long last_active_ts;
        public int activates;
        public long lock_ts;
        public long expire_ts;
        public long created_ts;
        public int monster_energy_cost;
        public int monster_health;
        /// <summary>
        /// The grid coordinates are read with direct int casts, which throw in LitJson when the
        /// value is not held as an int.
        /// </summary>
        public int y;
        public int x;
        public long realm;
        public string name;

        /// <summary>
        /// Three reward tables share the RandomRewardMold type, and each is parsed from its own
        /// key, so a location may fill any, all or none of them.
        /// </summary>
        public RandomRewardMold[] random_rewards;
        public RandomRewardMold[] hero_rewards;
        public RandomRewardMold[] annihilate_rewards;
        /// <summary>
        /// Per-hour and plain currency amounts are kept as separate arrays of the same CurrencyMold
        /// type.
        /// </summary>
        public CurrencyMold[] currencies_per_hour;
        public CurrencyMold[] currencies;
        /// <summary>
        /// Summed by GetUnitsTotalHealth; this stays null when the key was absent.
        /// </summary>
        public UnitMold[] units;
        public AllianceControlMold[] alliance_control;
        public ZoneMold[] spawn_zones;
        public BuffMold[] activate_buffs;
        public TileMold[] valid_tiles;

        public LocationMold() : base("location")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new LocationMold();
        }

        /// <summary>
        /// Building a new object from the current field values copies the scalars, but the ten
        /// arrays and the reward, cache and race references end up shared between clone and source.
        /// </summary>
        protected override object DoClone()
        {
            return new LocationMold
            {
                uid = uid,
                level = level,
                spawn_amount = spawn_amount,
                spawn_chance = spawn_chance,
                cron_activate = cron_activate,
                required_carrier_level = required_carrier_level,
                required_carrier_rarity = required_carrier_rarity,
                expire_on_empty = expire_on_empty,
                min_duration = min_duration,
                points_required = points_required,
                activate_cooldown = activate_cooldown,
                secure_seconds = secure_seconds,
                spawn_on_destroy = spawn_on_destroy,
                reward = reward,
                cache = cache,
                max_duration = max_duration,
                singular_control = singular_control,
                neutralize = neutralize,
                last_alliance_uid = last_alliance_uid,
                race = race,
                last_active_ts = last_active_ts,
                activates = activates,
                lock_ts = lock_ts,
                expire_ts = expire_ts,
                created_ts = created_ts,
                monster_energy_cost = monster_energy_cost,
                monster_health = monster_health,
                y = y,
                x = x,
                realm = realm,
                name = name,
                random_rewards = random_rewards,
                hero_rewards = hero_rewards,
                annihilate_rewards = annihilate_rewards,
                currencies_per_hour = currencies_per_hour,
                currencies = currencies,
                units = units,
                alliance_control = alliance_control,
                spawn_zones = spawn_zones,
                activate_buffs = activate_buffs,
                valid_tiles = valid_tiles,
                require_alliance = require_alliance
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "uid":
                    uid = value.GetLong();
                    break;
                case "level":
                    level = (int)value;
                    break;
                case "spawn_amount":
                    spawn_amount = (int)value;
                    break;
                case "spawn_chance":
                    spawn_chance = value.GetDouble();
                    break;
                case "cron_activate":
                    cron_activate = (bool)value;
                    break;
                case "required_carrier_level":
                    // Many scalars go through GetInt(false), while level, spawn_amount, x and y
                    // use a direct cast.
                    required_carrier_level = value.GetInt(false);
                    break;
                case "required_carrier_rarity":
                    required_carrier_rarity = value.GetInt(false);
                    break;
                case "expire_on_empty":
                    expire_on_empty = (bool)value;
                    break;
                case "min_duration":
                    min_duration = value.GetInt(false);
                    break;
                case "points_required":
                    points_required = value.GetInt(false);
                    break;
                case "activate_cooldown":
                    activate_cooldown = value.GetInt(false);
                    break;
                case "secure_seconds":
                    secure_seconds = value.GetInt(false);
                    break;
                case "spawn_on_destroy":
                    spawn_on_destroy = value.GetString(false);
                    break;
                case "reward":
                    // The single reward, cache and race objects are parsed with the same isMold
                    // flag as the arrays.
                    reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
                    break;
                case "cache":
                    cache = value.ParseBaseObject<CacheMold>(moldManager, isMold);
                    break;
                case "max_duration":
                    max_duration = value.GetInt(false);
                    break;
                case "require_alliance":
                    // Read through GetBoolean, while cron_activate, expire_on_empty,
                    // singular_control and neutralize use direct casts.
                    require_alliance = value.GetBoolean();
                    break;
                case "singular_control":
                    singular_control = (bool)value;
                    break;
                case "neutralize":
                    neutralize = (bool)value;
                    break;
                case "last_alliance_uid":
                    last_alliance_uid = value.GetLong(false);
                    break;
                case "race":
                    race = value.ParseBaseObject<RaceMold>(moldManager, isMold);
                    break;
                case "last_active_ts":
                    last_active_ts = value.GetLong(false);
                    break;
                case "activates":
                    activates = value.GetInt(false);
                    break;
                case "lock_ts":
                    lock_ts = value.GetLong(false);
                    break;
                case "expire_ts":
                    expire_ts = value.GetLong(false);
                    break;
                case "created_ts":
                    created_ts = value.GetLong(false);
                    break;
                case "monster_energy_cost":
                    monster_energy_cost = value.GetInt(false);
                    break;
                case "monster_health":
                    monster_health = value.GetInt(false);
                    break;
                case "y":
                    y = (int)value;
                    break;
                case "x":
                    x = (int)value;
                    break;
                case "realm":
                    realm = value.GetLong(false);
                    break;
                case "name":
                    name = (string)value;
                    break;
                case "random_rewards":
                    random_rewards = value.ParseBaseObjectArray<RandomRewardMold>(moldManager, isMold);
                    break;
                case "hero_rewards":
                    hero_rewards = value.ParseBaseObjectArray<RandomRewardMold>(moldManager, isMold);
                    break;
                case "annihilate_rewards":
                    annihilate_rewards = value.ParseBaseObjectArray<RandomRewardMold>(moldManager, isMold);
                    break;
                case "currencies_per_hour":
                    currencies_per_hour = value.ParseBaseObjectArray<CurrencyMold>(moldManager, isMold);
                    break;
                case "currencies":
                    currencies = value.ParseBaseObjectArray<CurrencyMold>(moldManager, isMold);
                    break;
                case "units":
                    units = value.ParseBaseObjectArray<UnitMold>(moldManager, isMold);
                    break;
                case "alliance_control":
                    alliance_control = value.ParseBaseObjectArray<AllianceControlMold>(moldManager, isMold);
                    break;
                case "spawn_zones":
                    spawn_zones = value.ParseBaseObjectArray<ZoneMold>(moldManager, isMold);
                    break;
                case "activate_buffs":
                    activate_buffs = value.ParseBaseObjectArray<BuffMold>(moldManager, isMold);
                    break;
                case "valid_tiles":
                    valid_tiles = value.ParseBaseObjectArray<TileMold>(moldManager, isMold);
                    break;
            }
        }

        public long GetUnitsTotalHealth()
        {
            // A missing units array counts as zero health. An empty array also gives 0, because
            // the loop never runs.
            if (units == null) return 0;

            long totalHealth = 0;
            foreach (var unit in units)
            {
                // Each unit adds whatever its GetTotalHealthByQuantity reports. For two units
                // reporting 500 and 1200 the result is 1700, kept in a long.
                totalHealth += unit.GetTotalHealthByQuantity();
            }

            return totalHealth;
        }

        public string GetName()
        {
            // Returns the parsed name, or null if it was never set.
            return name;
        }
    }
}
