/*
 * Stores one player session record parsed from JSON: identity and alliance figures, levels,
 * platform, counters for chat, messages, help and donations, and the start and end timestamps with
 * an end reason. It holds only numbers and strings, so the copy made by DoClone shares no mutable
 * state with the original. OnParseKey handles one key at a time, each case writes exactly one
 * field, and keys outside the switch are dropped.
 */
using BelsaNex.ClientFramework;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
    public class SessionMold : JsonGameMold {
        public string agent;
        public string alliance_rank_subtype;
        public long id;
        public long alliance_territory;
        public long alliance_uid;
        public long alliance_power;
        public long power;
        public int core_level;
        public int vip_level;
        public int platform;
        public int realm_chat_sent;
        public int alliance_chat_sent;
        public int messages_sent;
        public int help_sent;
        public int items_donated;
        public int hero_status;
        public int end_reason;
        public long end_ts;
        public long start_ts;

        public SessionMold() : base("session") {

        }

        public override JsonGameMold CloneNew() {
            return new SessionMold();
        }

        /// <summary>
        /// Every field of the class is copied, including items_donated at the end; a new field has
        /// to be added here as well as in OnParseKey, or clones will lose it.
        /// </summary>
        protected override object DoClone() {
            return new SessionMold {
                agent = agent,
                alliance_rank_subtype = alliance_rank_subtype,
                id = id,
                alliance_territory = alliance_territory,
                alliance_uid = alliance_uid,
                alliance_power = alliance_power,
                power = power,
                core_level = core_level,
                vip_level = vip_level,
                platform = platform,
                realm_chat_sent = realm_chat_sent,
                alliance_chat_sent = alliance_chat_sent,
                messages_sent = messages_sent,
                help_sent = help_sent,
                hero_status = hero_status,
                end_reason = end_reason,
                end_ts = end_ts,
                start_ts = start_ts,
                items_donated = items_donated
            };
        }

        /// <summary>
        /// Most integers go through the strict LitJson int cast, which throws when the JSON number
        /// is not held as an int. The id and power figures use GetLong, and the two timestamps use
        /// GetLong(false).
        /// </summary>
        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
            switch (key) {

                case "agent":
                    agent = (string)value;
                    break;

                case "alliance_rank_subtype":
                    alliance_rank_subtype = (string)value;
                    break;

                // id, alliance_territory, alliance_uid, alliance_power and power are read as
                // 64-bit values, because numbers outside the int range would make the int cast
                // used for the counters below throw.
                case "id":
                    id = value.GetLong();
                    break;

                case "alliance_territory":
                    alliance_territory = value.GetLong();
                    break;

                case "alliance_uid":
                    alliance_uid = value.GetLong();
                    break;

                case "alliance_power":
                    alliance_power = value.GetLong();
                    break;

                case "power":
                    power = value.GetLong();
                    break;

                case "core_level":
                    core_level = (int)value;
                    break;

                case "vip_level":
                    vip_level = (int)value;
                    break;

                case "platform":
                    platform = (int)value;
                    break;

                case "realm_chat_sent":
                    realm_chat_sent = (int)value;
                    break;

                case "alliance_chat_sent":
                    alliance_chat_sent = (int)value;
                    break;

                case "messages_sent":
                    messages_sent = (int)value;
                    break;

                case "help_sent":
                    help_sent = (int)value;
                    break;

                case "items_donated":
                    items_donated = (int)value;
                    break;

                case "hero_status":
                    hero_status = (int)value;
                    break;

                case "end_reason":
                    end_reason = (int)value;
                    break;

                // The timestamps are the only session fields read with GetLong(false); the other
                // long fields call GetLong() with no argument.
                case "end_ts":
                    end_ts = value.GetLong(false);
                    break;

                case "start_ts":
                    start_ts = value.GetLong(false);
                    break;

            }
        }
    }
}
