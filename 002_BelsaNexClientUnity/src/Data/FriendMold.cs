/*
 * Holds one friend entry: id strings, a target number, collection and removal state, and the
 * underscore-prefixed fields _target_name, _target_level and _last_active_ts. Each JSON key sets
 * the field of the same name, so a missing key leaves that field at its default of null, 0 or
 * false. DoClone copies all fields into a new FriendMold.
 */
using System;
using BelsaNex.ClientUnity;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
namespace BelsaNex.ClientUnity.Data
{
public partial class FriendMold : JsonGameMold
	{
		public System.String real_name;
		public System.String facebook_id;
		public System.String steam_id;
		public System.Int64 target;
		public System.Int64 last_collected_ts;
		public System.Boolean removed;
		public System.String _target_name;
		public System.Int32 _target_level;
		public System.Int64 _last_active_ts;

		public FriendMold()
		: base("friend")
		{
		}

		public override JsonGameMold CloneNew()
		{
			return new FriendMold();
		}

		/// <summary>
		/// Every field is a string or a value type, so the copy is independent of the source.
		/// </summary>
		protected override object DoClone()
		{
			return new FriendMold()
			{
		 real_name = this.real_name, facebook_id = this.facebook_id, steam_id = this.steam_id, target = this.target, last_collected_ts = this.last_collected_ts, removed = this.removed, _target_name = this._target_name, _target_level = this._target_level, _last_active_ts = this._last_active_ts
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			switch(key)
			{
				case "real_name":
				{
					real_name = value.GetString();
					break;
				}
				case "facebook_id":
				{
					facebook_id = value.GetString();
					break;
				}
				case "steam_id":
				{
					steam_id = value.GetString();
					break;
				}
				case "target":
				{
					target = value.GetLong();
					break;
				}
				case "last_collected_ts":
				{
					last_collected_ts = value.GetLong();
					break;
				}
				case "removed":
				{
					// Uses LitJson's explicit bool cast, so the JSON value must be a boolean.
					removed = (bool) value;
					break;
				}
				case "_target_name":
				{
					_target_name = value.GetString();
					break;
				}
				case "_target_level":
				{
					_target_level = value.GetInt();
					break;
				}
				case "_last_active_ts":
				{
					_last_active_ts = value.GetLong();
					break;
				}
			}
		}
	}
}
