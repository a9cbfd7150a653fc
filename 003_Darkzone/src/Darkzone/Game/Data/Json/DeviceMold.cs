/*
 * Carries one device record parsed from JSON: push settings, advertising id, the adjust_* name
 * fields, agent, address, platform, timestamps and an active flag. OnParseKey copies each known
 * JSON key into its matching field. DoClone duplicates every field into a fresh mold, and Convert
 * wraps the mold in a Device through the explicit operator, which maps a null mold to null.
 */
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data.Json
{
	public class DeviceMold : JsonGameMold
	{
		public bool push_enabled;
		
		public string sns_endpoint_arn;
		
		public string advertising_id;
		
		public string adjust_network_name;
		
		public string adjust_campaign_name;
		
		public string adjust_adgroup_name;
		
		public string adjust_creative_name;
		
		public string agent;
		
		public string address;
		
		public long push_preferences;
		
		public int platform;
		
		public long connected_ts;
		
		public long activated_ts;
		
		public bool active;
		
		public DeviceMold() : base("device"){}
		
		public override JsonGameMold CloneNew()
		{ 
			return new DeviceMold();
		}
		
		/// <summary>
		/// All fourteen fields are copied, and each is a value type or an immutable string, so the
		/// clone shares no mutable state with the original.
		/// </summary>
		protected override object DoClone()
		{
			return new DeviceMold
			{
				push_enabled = push_enabled,
				sns_endpoint_arn = sns_endpoint_arn,
				advertising_id = advertising_id,
				adjust_network_name = adjust_network_name,
				adjust_campaign_name = adjust_campaign_name,
				adjust_adgroup_name = adjust_adgroup_name,
				adjust_creative_name = adjust_creative_name,
				agent = agent,
				address = address,
				push_preferences = push_preferences,
				platform = platform,
				connected_ts = connected_ts,
				activated_ts = activated_ts,
				active = active
			};
		}
		
		public override GameData Convert()
		{
			return (Device)this;
		}
		
		public static explicit operator Device(DeviceMold mold)
		{
			if(mold==null) return null;
			return new Device(mold);
		}

		/// <summary>
		/// Keys with no case fall through the switch and leave the fields at their previous values.
		/// </summary>
		protected override void OnParseKey(string key, LitJson.JsonData value)
		{
			switch(key)
			{
				// push_enabled, agent, address, platform and active use LitJson's direct casts, so
				// their JSON values must already hold the matching type; the other fields are read
				// through the Get* helpers.
				case "push_enabled": push_enabled = (bool)value; break;
				case "sns_endpoint_arn": sns_endpoint_arn = value.GetString(false); break;
				case "advertising_id": advertising_id = value.GetString(false); break;
				case "adjust_network_name": adjust_network_name = value.GetString(false); break;
				case "adjust_campaign_name": adjust_campaign_name = value.GetString(false); break;
				case "adjust_adgroup_name": adjust_adgroup_name = value.GetString(false); break;
				case "adjust_creative_name": adjust_creative_name = value.GetString(false); break;
				case "agent": agent = (string)value; break;
				case "push_preferences": push_preferences = value.GetLong(); break;
				case "address": address = (string)value; break;
				case "platform": platform = (int)value; break;
				case "connected_ts": connected_ts = value.GetLong(false); break;
				case "activated_ts": activated_ts = value.GetLong(false); break;
				case "active": active = (bool)value; break;
			}
		}
	}
}
