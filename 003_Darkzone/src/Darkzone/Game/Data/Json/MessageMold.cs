/*
 * Holds one private message read from JSON: the content and its language, sender and target ids,
 * sent_ts, a read flag, and an array of TranslationMold entries. OnParseKey sets the field for
 * each recognised key and ignores the rest. DoClone copies all seven fields, and Convert wraps the
 * mold in a Message through the explicit cast.
 */
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class MessageMold : JsonGameMold
    {
        public string content;
        public string language;

        public long sender;
        public long target;
        /// <summary>
        /// sent_ts is the value ConversationMold sorts its messages array by.
        /// </summary>
        public long sent_ts;

        public TranslationMold[] translations;

        /// <summary>
        /// Read from the read key through GetBoolean; it stays false when the key is absent.
        /// </summary>
        public bool read;

        public MessageMold()
            : base("message")
        {

        }

        public override JsonGameMold CloneNew()
        {
            return new MessageMold();
        }

        protected override object DoClone()
        {
            var clone = new MessageMold();
            clone.content = content;
            clone.language = language;
            clone.sender = sender;
            clone.target = target;
            clone.sent_ts = sent_ts;
            // The translations array is shared with the clone, not copied.
            clone.translations = translations;
            clone.read = read;

            return clone;
        }

        public override GameData Convert()
        {
            return (Message)this;
        }

        public static explicit operator Message(MessageMold mold)
        {
            if(mold == null)
            {
                return null;
            }

            return new Message(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "content":
                    content = (string)value;
                    break;
                case "language":
                    // language goes through GetString(false), while content uses the plain string
                    // cast.
                    language = value.GetString(false);
                    break;
                case "sender":
                    sender = value.GetLong();
                    break;
                case "target":
                    target = value.GetLong();
                    break;
                case "sent_ts":
                    sent_ts = value.GetLong(false);
                    break;
                case "translations":
                    translations = value.ParseBaseObjectArray<TranslationMold>(isMold);
                    break;
                case "read":
                    read = value.GetBoolean();
                    break;
            }
        }

    }
}
