/*
 * Holds one message record, filled from LitJson data one key at a time. OnParseKey sets the field
 * whose name matches the JSON key and skips any key it does not list. Translations are built as
 * TranslationMold objects through ParseBaseObjectArray, using the MoldManager passed in. CloneNew
 * returns an empty MessageMold. DoClone copies every field, and the copy shares the translations
 * array with its source.
 */
using UnityEngine;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class MessageMold : JsonGameMold
    {
        public string content;
        public string language;
        public long sender;
        public long target;
        public long sent_ts;
        public TranslationMold[] translations;
        public bool read;

        /// <summary>
        /// The tag "message" goes to the base constructor. Every field keeps its default (null, 0
        /// or false) until a key with its name is parsed.
        /// </summary>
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
            // The copy takes each field in turn. Because translations is assigned by reference,
            // changes to its elements show through both objects.
            return new MessageMold()
            {
                content = this.content,
                language = this.language,
                sender = this.sender,
                target = this.target,
                sent_ts = this.sent_ts,
                translations = this.translations,
                read = this.read,
            }
            ;
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "content":
                    // content uses LitJson's explicit string cast, while language below is read
                    // through GetString.
                    content = ((string)value);
                    break;

                case "language":
                    language = value.GetString();
                    break;

                case "sender":
                    sender = value.GetLong();
                    break;

                case "target":
                    target = value.GetLong();
                    break;

                case "sent_ts":
                    sent_ts = value.GetLong();
                    break;

                case "translations":
                    translations = value.ParseBaseObjectArray<TranslationMold>(moldManager, isMold);
                    break;

                case "read":
                    read = value.GetBoolean();
                    break;

                default:
                    break;
            }
            ;
        }

    }
}
