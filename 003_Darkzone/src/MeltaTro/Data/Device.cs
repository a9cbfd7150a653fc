/*
 * Holds a device's push, attribution, platform and connection state, copied field by field from a
 * mold. PushPreferences is treated as a 64-bit flag set that the three preference methods read and
 * edit one bit at a time.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class Device : GameData
    {
        public Device(string type, string subtype) : base(type, subtype)
        {
        }

		/// <summary>
		/// Values are assigned as they come, so PushPreferences keeps whatever bits the mold held.
		/// </summary>
		public Device(DeviceMold mold) : this(mold.type, mold.subtype)
		{
            PushEnabled = mold.push_enabled;
            SnsEndpointArn = mold.sns_endpoint_arn;
            AdvertisingId = mold.advertising_id;
            AdjustNetworkName = mold.adjust_network_name;
            AdjustCampaignName = mold.adjust_campaign_name;
            AdjustAdgroupName = mold.adjust_adgroup_name;
            AdjustCreativeName = mold.adjust_creative_name;
            Agent = mold.agent;
            Address = mold.address;
            PushPreferences = mold.push_preferences;
            Platform = mold.platform;
            ConnectedTime = mold.connected_ts;
            ActivatedTime = mold.activated_ts;
            Active = mold.active;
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
        public long PushPreferences { get; set; }
        public int Platform { get; set; }
        public long ConnectedTime { get; set; }
        public long ActivatedTime { get; set; }
        public bool Active { get; set; }

        public static explicit operator Device(DeviceMold mold)
        {
            return mold == null ? null : new Device(mold);
        }

        public void SetPushPreference(PushPreferenceType preferenceType)
        {
            // The shift is on a long, so bit positions up to 63 work. For example, a value of 3
            // gives mask 8, which is ORed in without touching other bits, and setting it twice
            // changes nothing.
            PushPreferences |= (1L << (int)preferenceType);
        }

        public void UnsetPushPreference(PushPreferenceType preferenceType)
        {
            // Clears only that bit. For example, a value of 3 ANDs with ~8, so preferences of 13
            // become 5.
            PushPreferences &= ~(1L << (int)preferenceType);
        }

        public bool IsPushPreferenceSet(PushPreferenceType preferenceType)
        {
            // True when that bit is one, whatever the other bits hold.
            return (PushPreferences & (1L << (int)preferenceType)) != 0;
        }
    }
}
