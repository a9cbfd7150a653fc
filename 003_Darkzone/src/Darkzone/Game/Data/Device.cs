/*
 * Holds a device record as game data, copied field by field from a DeviceMold, and keeps push
 * settings in a 64-bit bitmask where each PushPreferenceType value picks one bit to set, clear or
 * test.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data {
    public class Device : GameData {
        public Device(string type, string subtype) : base(type, subtype) { }

        public Device(DeviceMold mold) : this(mold.type, mold.subtype) {
            this.PushEnabled = mold.push_enabled;
            this.SnsEndpointArn = mold.sns_endpoint_arn;
            this.AdvertisingId = mold.advertising_id;
            this.AdjustNetworkName = mold.adjust_network_name;
            this.AdjustCampaignName = mold.adjust_campaign_name;
            this.AdjustAdgroupName = mold.adjust_adgroup_name;
            this.AdjustCreativeName = mold.adjust_creative_name;
            this.Agent = mold.agent;
            this.Address = mold.address;
            this.PushPreferences = mold.push_preferences;
            this.Platform = mold.platform;
            this.ConnectedTime = mold.connected_ts;
            this.ActivatedTime = mold.activated_ts;
            this.Active = mold.active;
        }

        public bool PushEnabled { get; set; }
        public string SnsEndpointArn { get; set; }
        public string AdvertisingId { get; set; }
        public string AdjustNetworkName { get; set; }
        public string AdjustCampaignName { get; set; }
        public string AdjustAdgroupName { get; set; }
        public string AdjustCreativeName { get; set; }
        public string Agent { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Bit n belongs to the PushPreferenceType whose value is n; C# masks a long shift count to
        /// its low six bits, so values 64 and up wrap onto lower bits.
        /// </summary>
        public long PushPreferences { get; set; }
        public int Platform { get; set; }
        public long ConnectedTime { get; set; }
        public long ActivatedTime { get; set; }
        public bool Active { get; set; }

        /// <summary>
        /// ORs in one bit: value 3 gives mask 8, turning 0 into 8; other bits stay untouched and
        /// repeating it changes nothing.
        /// </summary>
        public void SetPushPreference(PushPreferenceType preferenceType) {
            this.PushPreferences |= ((long)1L << (int)preferenceType);
        }

        /// <summary>
        /// ANDs with the inverted mask, clearing only that bit; clearing an unset bit leaves the
        /// value as it was.
        /// </summary>
        public void UnsetPushPreference(PushPreferenceType preferenceType) {
            this.PushPreferences &= ~((long)1L << (int)preferenceType);
        }

        /// <summary>
        /// With PushPreferences 8, value 3 returns true and value 2 false; other set bits do not
        /// affect the result.
        /// </summary>
        public bool IsPushPreferenceSet(PushPreferenceType preferenceType) {
            return (this.PushPreferences & ((long)1L << (int)preferenceType)) != 0L;
        }
    }
}
