/*
 * Holds a private conversation read from JSON: an integer limit, a target id, created_ts, an array
 * of MessageMold entries, and the target's name, icon and vip level. When OnParseKey receives the
 * messages key, it parses the array and sorts it by sent_ts, so the stored order comes from the
 * timestamps rather than from the JSON order. DoClone copies every field, and Convert wraps the
 * mold in a Conversation through the explicit cast.
 */
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace Darkzone.Game.Data.Json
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

        public ConversationMold()
            : base("conversation")
        {
            
        }

        public override JsonGameMold CloneNew()
        {
            return new ConversationMold();
        }

        protected override object DoClone()
        {
            var clone = new ConversationMold();
            clone.limit = limit;
            clone.target = target;
            // The clone shares the array that was already sorted, so it keeps the same sent_ts
            // order.
            clone.messages = messages;
            clone.created_ts = created_ts;
            clone._target_name = _target_name;
            clone._target_icon = _target_icon;
            clone._target_vip_level = _target_vip_level;

            return clone;
        }

        public override GameData Convert()
        {
            return (Conversation)this;
        }

        public static explicit operator Conversation(ConversationMold mold)
        {
            if(mold == null)
            {
                return null;
            }

            return new Conversation(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "limit":
                    limit = (int)value;
                    break;
                case "target":
                    target = value.GetLong();
                    break;
                case "created_ts":
                    created_ts = value.GetLong(false);
                    break;
                case "messages":
                    messages = value.ParseBaseObjectArray<MessageMold>(isMold);
                    if (messages != null)
                    {
                        // Sorts messages by sent_ts in ascending order, so index 0 is the
                        // earliest; for example, sent_ts values 30, 10, 20 become 10, 20, 30.
                        // Array.Sort is not stable, so messages with equal sent_ts may swap
                        // places. The null check above keeps Array.Sort from throwing
                        // ArgumentNullException when no array was produced.
                        System.Array.Sort(messages, (MessageMold a, MessageMold b) =>
                        {
                            return a.sent_ts.CompareTo(b.sent_ts);
                        });
                    }
                    break;
                case "_target_name":
                    // A JSON null leaves _target_name null instead of going through the string
                    // conversion.
                    _target_name = (value == null) ? null : (string)value;
                    break;
                case "_target_icon":
                    _target_icon = value.GetInt(false);
                    break;
                case "_target_vip_level":
                    _target_vip_level = value.GetInt(false);
                    break;
            }
        }
    }
}
