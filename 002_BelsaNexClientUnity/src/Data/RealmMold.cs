/*
 * Holds a realm's record: its identity, start and shutdown timing, lock and maintenance flags, and
 * nested relocation, challenge list and zone arrays. It also holds summary fields for population,
 * age, top alliance, top player and leader. OnParseKey fills each field from its key and accepts
 * two spellings each for name and for population. DoClone copies all twenty-five instance fields
 * and shares the array references with the source. GetName serves INameable callers.
 */
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class RealmMold : JsonGameMold, INameable
    {
        /// <summary>
        /// Static, so it belongs to the type rather than to any parsed realm, and DoClone does not
        /// copy it.
        /// </summary>
        public static readonly string DefaultRealmMold = "generic";

        public string name;
        public int size;
        public long uid;
        public long channel;
        public long territory;
        public bool shutdown;
        public long shutdown_ts;
        public long start_ts;
        public bool spawn_locked;
        public bool pvp_challenges;
        public bool maintenance;
        public bool lock_locations;
        public bool lock_3x3;
        public bool lock_5x5;
        public int disable_lock_5x5;
        public int disable_lock_3x3;
        public int enable_pvp_challenges;
        public RelocateRealmMold[] relocate_allowed;
        public ChallengeListMold[] challenge_lists;
        public ZoneMold[] zones;
        /// <summary>
        /// The underscore-prefixed fields are filled from keys of the same names; _population is
        /// also filled from the bare population key.
        /// </summary>
        public int _population;
        public AllianceMold _top_alliance;
        public PlayerMold _top_player;
        public PlayerMold _leader;
        public int _age;

        public RealmMold() : base("realm") { }

        public override JsonGameMold CloneNew()
        {
            return new RealmMold();
        }

        protected override object DoClone()
        {
            // Every instance field is copied here. A new field has to be added both to this
            // initializer and to OnParseKey, or clones will lose it.
            return new RealmMold
            {
                uid = uid,
                name = name,
                channel = channel,
	            size = size,
	            territory = territory,
	            shutdown = shutdown,
	            shutdown_ts = shutdown_ts,
	            start_ts = start_ts,
	            spawn_locked = spawn_locked,
	            _population = _population,
	            _top_alliance = _top_alliance,
	            _top_player = _top_player,
	            _age = _age,
	            _leader = _leader,
	            relocate_allowed = relocate_allowed,
	            maintenance = maintenance,
	            pvp_challenges = pvp_challenges,
	            enable_pvp_challenges = enable_pvp_challenges,
	            disable_lock_3x3 = disable_lock_3x3,
	            disable_lock_5x5 = disable_lock_5x5,
	            lock_locations = lock_locations,
	            lock_3x3 = lock_3x3,
	            lock_5x5 = lock_5x5,
	            challenge_lists = challenge_lists,
	            zones = zones
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "uid":
                    uid = value.GetLong();
                    break;

                // Both spellings write to name, so if a payload carries both, whichever key is
                // parsed later wins.
                case "name":
                case "_name":
                    name = (string)value;
                    break;

                case "channel":
                    channel = value.GetLong();
                    break;

                case "size":
                    size = (int) value;
                    break;

                case "territory":
                    territory = value.GetLong();
                    break;

                case "spawn_locked":
                    spawn_locked = (bool) value;
                    break;

                case "pvp_challenges":
                    // pvp_challenges and shutdown use GetBoolean, while spawn_locked and the lock
                    // and maintenance flags use a direct bool cast; keep each key's accessor as it
                    // is when editing.
                    pvp_challenges = value.GetBoolean();
                    break;

                case "relocate_allowed":
                    relocate_allowed = value.ParseBaseObjectArray<RelocateRealmMold>(moldManager, isMold);
                    break;

                case "shutdown":
                    shutdown = value.GetBoolean();
                    break;

                case "shutdown_ts":
                    // shutdown_ts and start_ts pass false to GetLong, unlike uid, channel and
                    // territory, which call it with no argument.
                    shutdown_ts = value.GetLong(false);
                    break;

                case "start_ts":
                    start_ts = value.GetLong(false);
                    break;

                case "population":
                // As with name, both population and _population land in _population, and the later
                // key overwrites the earlier one.
                case "_population":
                    _population = value.GetInt();
                    break;

                case "_age":
                    _age = value.GetInt();
                    break;

                case "_top_alliance":
                    // These three nested objects are parsed with false in place of isMold, so they
                    // do not take the realm's own parse mode the way relocate_allowed,
                    // challenge_lists and zones do.
                    _top_alliance = value.ParseBaseObject<AllianceMold>(moldManager, false);
                    break;

                case "_top_player":
                    _top_player = value.ParseBaseObject<PlayerMold>(moldManager, false);
                    break;

                case "_leader":
                    _leader = value.ParseBaseObject<PlayerMold>(moldManager, false);
                    break;

                case "challenge_lists":
                    challenge_lists = value.ParseBaseObjectArray<ChallengeListMold>(moldManager, isMold);
                    break;

                case "zones":
                    zones = value.ParseBaseObjectArray<ZoneMold>(moldManager, isMold);
                    break;

                case "lock_locations":
                    lock_locations = (bool)value;
                    break;

                case "maintenance":
                    maintenance = (bool) value;
                    break;

                case "lock_3x3":
                    lock_3x3 = (bool) value;
                    break;

                case "lock_5x5":
                    lock_5x5 = (bool) value;
                    break;

                case "disable_lock_5x5":
                    // disable_lock_5x5, disable_lock_3x3 and enable_pvp_challenges are ints read
                    // with GetInt, kept separate from the boolean lock_5x5, lock_3x3 and
                    // pvp_challenges fields.
                    disable_lock_5x5 = value.GetInt();
                    break;

                case "disable_lock_3x3":
                    disable_lock_3x3 = value.GetInt();
                    break;

                case "enable_pvp_challenges":
                    enable_pvp_challenges = value.GetInt();
                    break;
            }
        }

        /// <summary>
        /// Returns the value from whichever of name or _name was parsed last, or null if neither
        /// appeared.
        /// </summary>
        public string GetName()
        {
            return name;
        }
    }
}
