/*
 * Holds a private conversation with one target: its limit, creation time, messages and the
 * underscore-prefixed target name, icon and VIP level. OnParseKey sorts the messages by sent_ts,
 * oldest first, as soon as they are parsed, so index 0 is the oldest message. DoClone copies every
 * field.
 */
using System;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
	public class ConversationMold : JsonGameMold
	{
		public int limit;
		public long target;
		public long created_ts;
		public MessageMold[] messages;
		public string _target_name;
		public int _target_icon;
		public int _target_vip_level;

		public ConversationMold() : base("conversation") {}

		public override JsonGameMold CloneNew() { return new ConversationMold(); }

		/// <summary>
		/// The clone shares the messages array with the original, including the order set by the
		/// in-place sort.
		/// </summary>
		protected override object DoClone() {
			return new ConversationMold {
				limit = this.limit,
				target = this.target,
				messages = this.messages,
				created_ts = this.created_ts,
				_target_name = this._target_name,
				_target_icon = this._target_icon,
				_target_vip_level = this._target_vip_level
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "limit":
				this.limit = (int)value; break;
			case "target":
				this.target = value.GetLong(); break;
			case "created_ts":
				this.created_ts = value.GetLong(false); break;
			case "messages":
				this.messages = value.ParseBaseObjectArray<MessageMold>(moldManager, isMold);
				// The null check skips sorting when parsing produced no array.
				if(this.messages != null) {
					// Make sure conversation is in order from oldest to newest
					Array.Sort(this.messages, delegate(MessageMold a, MessageMold b) {
						return a.sent_ts.CompareTo(b.sent_ts);
					});
				}
				break;
			case "_target_name":
				// The null check returns null directly instead of casting a null value to string.
				this._target_name = value == null ? null : (string)value; break;
			case "_target_icon":
				this._target_icon = value.GetInt(false); break;
			case "_target_vip_level":
				this._target_vip_level = value.GetInt(false); break;
			}
		}
	}
}
