/*
 * Describes one chat entry: the sender and their alliance details, icon, VIP level, sent
 * timestamp, content, language, translations and an admin flag. OnParseKey reads most fields
 * through GetString, GetInt or GetLong with false. id is read with GetLong(), while display and
 * content use direct casts.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
	public class ChatMold : JsonGameMold
	{
		public string sender_name;
		public string alliance_tag;
		public string alliance_rank_subtype;
		public int alliance_faction;
		public long id;
		public int display;
		public int icon;
		/// <summary>
		/// Starts at -1, so an entry whose JSON lacks vip_level keeps -1 and can be told apart from
		/// a parsed level of 0.
		/// </summary>
		public int vip_level = -1;
		public long sender;
		public long sent_ts;
		public TranslationMold[] translations;
		public string content;
		public string language;
		public string title_subtype;
		public bool admin;

		public ChatMold() : base("chat") {}

		public override JsonGameMold CloneNew() { return new ChatMold(); }

		/// <summary>
		/// translations is copied by reference, so the clone shares the original's TranslationMold
		/// array. All other fields are strings, numbers or bools.
		/// </summary>
		protected override object DoClone() {
			return new ChatMold {
				sender_name = this.sender_name,
				alliance_tag = this.alliance_tag,
				alliance_rank_subtype = this.alliance_rank_subtype,
				alliance_faction = this.alliance_faction,
				id = this.id,
				display = this.display,
				icon = this.icon,
				vip_level = this.vip_level,
				sender = this.sender,
				sent_ts = this.sent_ts,
				translations = this.translations,
				content = this.content,
				language = this.language,
				title_subtype = this.title_subtype,
				admin = this.admin
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "id":
				this.id = value.GetLong(); break;
			case "display":
				this.display = (int)value; break;
			case "sender":
				this.sender = value.GetLong(false); break;
			case "sender_name":
				this.sender_name = value.GetString(false); break;
			case "icon":
				this.icon = value.GetInt(false); break;
			case "vip_level":
				this.vip_level = value.GetInt(false); break;
			case "alliance_tag":
				this.alliance_tag = value.GetString(false); break;
			case "alliance_rank_subtype":
				this.alliance_rank_subtype = value.GetString(false); break;
			case "alliance_faction":
				this.alliance_faction = value.GetInt(false); break;
			case "title_subtype":
				this.title_subtype = value.GetString(false); break;
			case "sent_ts":
				this.sent_ts = value.GetLong(false); break;
			case "content":
				// content uses a direct string cast, which throws InvalidCastException for a
				// non-string value, unlike the string fields read through GetString(false).
				this.content = (string)value; break;
			case "language":
				this.language = value.GetString(false); break;
			case "translations":
				this.translations = value.ParseBaseObjectArray<TranslationMold>(moldManager, isMold); break;
			case "admin":
				this.admin = value.GetBoolean(); break;
			}
		}
	}
}
