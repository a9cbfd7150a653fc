/*
 * Holds a chat channel: its uid, last_id, limit, creation time and its chat entries, parsed into
 * ChatMold instances. Unlike ConversationMold's messages, the chat array is not sorted here, so it
 * keeps the order the JSON gave.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
	public class ChannelMold : JsonGameMold
	{
		public long uid;
		public long last_id;
		public int limit;
		public long created_ts;
		public ChatMold[] chat;

		public ChannelMold() : base("channel") {}

		public override JsonGameMold CloneNew() { return new ChannelMold(); }

		/// <summary>
		/// The chat array is copied by reference, so the clone and the original share the same
		/// ChatMold entries.
		/// </summary>
		protected override object DoClone() {
			return new ChannelMold {
				uid = this.uid,
				last_id = this.last_id,
				limit = this.limit,
				created_ts = this.created_ts,
				chat = this.chat
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "uid":
				this.uid = value.GetLong(); break;
			case "last_id":
				this.last_id = value.GetLong(); break;
			case "limit":
				this.limit = (int)value; break;
			case "created_ts":
				this.created_ts = value.GetLong(false); break;
			case "chat":
				this.chat = value.ParseBaseObjectArray<ChatMold>(moldManager, isMold); break;
			}
		}
	}
}
