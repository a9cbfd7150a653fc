/*
 * Holds one device record as flat fields filled from JSON. The base constructor receives the type
 * key "device". OnParseKey fills one field per recognised key, CloneNew gives an empty instance,
 * and DoClone copies every field into a new instance. No field refers to another mold, so parsing
 * here never uses the mold manager argument.
 */
using System;
using BelsaNex.ClientUnity;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
namespace BelsaNex.ClientUnity.Data
{
public partial class DeviceMold : JsonGameMold
	{
		public System.String sns_endpoint_arn;
		public System.Int64 connected_ts;
		public System.String address;
		public System.String agent;
		public System.String adjust_creative_name;
		public System.String adjust_adgroup_name;
		public System.String adjust_campaign_name;
		public System.String adjust_network_name;
		public System.String advertising_id;
		public System.String client_version;
		public System.Int32 platform;
		public System.Int64 push_preferences_extra;
		public System.Int64 push_preferences;
		public System.Boolean push_enabled;
		public System.String push_token;
		public System.String swrve_id;
		public System.String sns_subscription_arn;
		public System.Int64 activated_ts;
		public System.Boolean active;

		public DeviceMold()
		: base("device")
		{
		}

		/// <summary>
		/// Returns a blank DeviceMold with default field values: null strings, zero numbers and
		/// false flags. Use DoClone when field values must carry over.
		/// </summary>
		public override JsonGameMold CloneNew()
		{
			return new DeviceMold();
		}

		protected override object DoClone()
		{
			// Every field is a string or a value type, and strings are immutable, so the copy
			// shares nothing mutable with the source.
			return new DeviceMold()
			{
		 sns_endpoint_arn = this.sns_endpoint_arn, connected_ts = this.connected_ts, address = this.address, agent = this.agent, client_version = this.client_version, adjust_creative_name = this.adjust_creative_name, adjust_adgroup_name = this.adjust_adgroup_name, adjust_campaign_name = this.adjust_campaign_name, adjust_network_name = this.adjust_network_name, advertising_id = this.advertising_id, platform = this.platform, push_preferences_extra = this.push_preferences_extra, push_preferences = this.push_preferences, push_enabled = this.push_enabled, push_token = this.push_token, swrve_id = this.swrve_id, sns_subscription_arn = this.sns_subscription_arn, activated_ts = this.activated_ts, active = this.active
			};
		}

		/// <summary>
		/// Called with one key and its JSON value. Keys without a case pass through the switch
		/// untouched, so an unknown key leaves the object unchanged, and a repeated key keeps the
		/// last value seen.
		/// </summary>
		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			switch(key)
			{
				case "sns_endpoint_arn":
				{
					sns_endpoint_arn = value.GetString();
					break;
				}
				case "connected_ts":
				{
					connected_ts = value.GetLong();
					break;
				}
				case "address":
				{
					// Converted with LitJson's explicit string cast, which requires the JSON value
					// to hold a string.
					address = (string) value;
					break;
				}
				case "agent":
				{
					agent = (string) value;
					break;
				}
				case "adjust_creative_name":
				{
					adjust_creative_name = value.GetString();
					break;
				}
				case "adjust_adgroup_name":
				{
					adjust_adgroup_name = value.GetString();
					break;
				}
				case "adjust_campaign_name":
				{
					adjust_campaign_name = value.GetString();
					break;
				}
				case "adjust_network_name":
				{
					adjust_network_name = value.GetString();
					break;
				}
				case "advertising_id":
				{
					advertising_id = value.GetString();
					break;
				}
				case "client_version":
				{
					client_version = value.GetString();
					break;
				}
				case "platform":
				{
					// The explicit int cast expects a JSON int. platform is kept as a plain number
					// and is not mapped to anything here.
					platform = (int) value;
					break;
				}
				case "push_preferences_extra":
				{
					push_preferences_extra = value.GetLong();
					break;
				}
				case "push_preferences":
				{
					push_preferences = value.GetLong();
					break;
				}
				case "push_enabled":
				{
					push_enabled = (bool) value;
					break;
				}
				case "push_token":
				{
					push_token = value.GetString();
					break;
				}
				case "swrve_id":
				{
					swrve_id = value.GetString();
					break;
				}
				case "sns_subscription_arn":
				{
					sns_subscription_arn = value.GetString();
					break;
				}
				case "activated_ts":
				{
					activated_ts = value.GetLong();
					break;
				}
				case "active":
				{
					active = (bool) value;
					break;
				}
			}
		}
	}
}
