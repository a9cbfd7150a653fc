/*
 * Carries one session record parsed from JSON. OnParseKey reads each known key into a field,
 * DoClone copies every field into a new SessionMold, and Convert builds a Session through the
 * explicit operator, which returns null for a null mold. Because every field is a string or a
 * number, the clone shares nothing mutable with the source.
 */
using LitJson;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data.Json
{
	public class SessionMold : JsonGameMold
	{
		public string agent;
		public string alliance_rank_subtype;
		public long   id;
		public long   alliance_territory;
		public long   alliance_uid;
		public long   alliance_power;
		public int    core_level;
		public int    vip_level;
		public int    platform;
		public int    realm_chat_sent;
		public int    alliance_chat_sent;
		public int    messages_sent;
		public int    help_sent;
		public int    hero_status;
		public int    end_reason;
		public long   end_ts;
		public long   start_ts;

		public SessionMold() : base(GameDataJson.SESSION)
		{
		}

		#region Implementation of JsonGameMold

		/// <summary>
		/// Returns an instance with all fields at their defaults, while DoClone carries the values
		/// over.
		/// </summary>
		public override JsonGameMold CloneNew()
		{
			return new SessionMold();
		}

		protected override object DoClone()
		{
			return new SessionMold
			{
				agent = agent,
				alliance_rank_subtype = alliance_rank_subtype,
				id = id,
				alliance_territory = alliance_territory,
				alliance_uid = alliance_uid,
				alliance_power = alliance_power,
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
				start_ts = start_ts
			};
		}

		public override GameData Convert()
		{
			return (Session) this;
		}

		#endregion

		public static explicit operator Session(SessionMold mold)
		{
			if (mold == null){
				return null;
			}

			return new Session(mold);
		}

		/// <summary>
		/// Unknown keys are ignored. The (string) and (int) casts are LitJson's explicit
		/// conversions, which throw InvalidCastException when the JSON value has a different type,
		/// for example a string where core_level expects an int.
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch (key){
				case "agent":
					agent = (string) value;
					break;
				case "alliance_rank_subtype":
					alliance_rank_subtype = (string) value;
					break;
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
				case "core_level":
					core_level = (int) value;
					break;
				case "vip_level":
					vip_level = (int) value;
					break;
				case "platform":
					platform = (int) value;
					break;
				case "realm_chat_sent":
					realm_chat_sent = (int) value;
					break;
				case "alliance_chat_sent":
					alliance_chat_sent = (int) value;
					break;
				case "messages_sent":
					messages_sent = (int) value;
					break;
				case "help_sent":
					help_sent = (int) value;
					break;
				case "hero_status":
					hero_status = (int) value;
					break;
				case "end_reason":
					end_reason = (int) value;
					break;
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
