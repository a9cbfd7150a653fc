/*
 * Copies one SessionMold record field by field into settable properties: start and end timestamps,
 * agent and platform, alliance rank, territory, id and power, core and VIP levels, chat, message,
 * help and donation counts, hero status and end reason. The explicit cast is the null-tolerant
 * entry point; it returns null for a null mold and otherwise calls the mold constructor.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
    public class Session : GameData
    {
        public Session(string type, string subtype) : base(type, subtype)
        {

        }

        /// <summary>
        /// Each property takes the mold field of the matching snake_case name, except StartTime and
        /// EndTime, which come from start_ts and end_ts; a null mold throws before any copy.
        /// </summary>
        public Session(SessionMold mold) : this(mold.type, mold.subtype)
        {
            StartTime = mold.start_ts;
            EndTime = mold.end_ts;
            Agent = mold.agent;
            AllianceRankSubtype = mold.alliance_rank_subtype;
            AllianceTerritory = mold.alliance_territory;
            AllianceUid = mold.alliance_uid;
            AlliancePower = mold.alliance_power;
            Id = mold.id;
            CoreLevel = mold.core_level;
            VipLevel = mold.vip_level;
            RealmChatSent = mold.realm_chat_sent;
            AllianceChatSent = mold.alliance_chat_sent;
            MessagesSent = mold.messages_sent;
            HelpSent = mold.help_sent;
            ItemsDonated = mold.items_donated;
            HeroStatus = mold.hero_status;
            EndReason = mold.end_reason;
            Platform = mold.platform;
        }

        public long StartTime { get; set; }
        public long EndTime { get; set; }
        public string Agent { get; set; }
        public string AllianceRankSubtype { get; set; }
        public long AllianceTerritory { get; set; }
        public long AllianceUid { get; set; }
        public long AlliancePower { get; set; }
        public long Id { get; set; }
        public int CoreLevel { get; set; }
        public int VipLevel { get; set; }
        public int RealmChatSent { get; set; }
        public int AllianceChatSent { get; set; }
        public int MessagesSent { get; set; }
        public int HelpSent { get; set; }
        public int ItemsDonated { get; set; }
        public int HeroStatus { get; set; }
        public int EndReason { get; set; }
        public int Platform { get; set; }

        /// <summary>
        /// Lets callers write (Session)mold without a null check of their own.
        /// </summary>
        public static explicit operator Session(SessionMold mold)
        {
            return mold == null ? null : new Session(mold);
        }
    }
}
