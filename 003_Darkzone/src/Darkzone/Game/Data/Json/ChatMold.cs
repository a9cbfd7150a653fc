/*
 * Holds one chat entry from JSON: sender id and name, alliance tag and rank subtype, the entry's
 * id, the display and icon ints, a vip level, sent_ts, the content text and its language, a title
 * subtype, and an array of TranslationMold entries. OnParseKey maps each recognised key to its
 * field and ignores the rest. DoClone copies all thirteen fields into a new ChatMold. Convert
 * produces a Chat through the explicit cast, which returns null only for a null mold.
 */
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class ChatMold : JsonGameMold
    {
        public string sender_name;
        public string alliance_tag;
        /// <summary>
        /// Starts at -1, so a chat parsed without a vip_level key keeps -1, which is distinct from
        /// a parsed level of 0. DoClone carries the value over unchanged, including the -1.
        /// </summary>
        public int vip_level = -1;
        public string alliance_rank_subtype;
        public long id;
        public int display;
        public int icon;
        public long sender;
        public long sent_ts;

        public TranslationMold[] translations;

        public string content;
        public string language;

        public string title_subtype;

        public ChatMold()
            : base("chat")
        {
            
        }

        public override JsonGameMold CloneNew()
        {
            return new ChatMold();
        }

        protected override object DoClone()
        {
            var clone = new ChatMold();
            clone.sender_name = sender_name;
            clone.alliance_tag = alliance_tag;
            clone.alliance_rank_subtype = alliance_rank_subtype;
            clone.id = id;
            clone.display = display;
            clone.icon = icon;
            clone.vip_level = vip_level;
            clone.sender = sender;
            clone.sent_ts = sent_ts;
            // The translations array is shared by reference with the clone rather than copied.
            clone.translations = translations;
            clone.content = content;
            clone.language = language;
            clone.title_subtype = title_subtype;
            return clone;
        }

        public override GameData Convert()
        {
            return (Chat)this;
        }

        public static explicit operator Chat(ChatMold mold)
        {
            if(mold == null)
            {
                return null;
            }

            return new Chat(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "sender_name":
                    sender_name = (string)value;
                    break;
                case "alliance_tag":
                    alliance_tag = (string)value;
                    break;
                case "alliance_rank_subtype":
                    alliance_rank_subtype = (string)value;
                    break;
                case "id":
                    id = value.GetLong();
                    break;
                case "display":
                    display = (int)value;
                    break;
                case "icon":
                    icon = (int)value;
                    break;
                case "vip_level":
                    vip_level = value.GetInt(false);
                    break;
                case "sender":
                    sender = value.GetLong(false);
                    break;
                case "sent_ts":
                    sent_ts = value.GetLong(false);
                    break;
                case "translations":
                    translations = value.ParseBaseObjectArray<TranslationMold>(isMold);
                    break;
                case "content":
                    content = (string)value;
                    break;
                case "language":
                    // Only a non-null value is written. A JSON null leaves language as it was,
                    // which is null on a fresh mold, and never reaches the string conversion.
                    if(value != null)
                    {
                        language = (string)value;
                    }
                    break;
                case "title_subtype":
                    title_subtype = (string)value;
                    break;
            }
        }
    }
}
