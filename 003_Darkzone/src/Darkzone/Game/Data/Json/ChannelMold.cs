/*
 * Holds a channel JSON object: its uid, a last_id, an integer limit, a created_ts value and an
 * array of ChatMold entries. OnParseKey assigns the field for each recognised key, skips the
 * others and leaves earlier values in place. DoClone builds a new ChannelMold with the same
 * values, and Convert turns the mold into a Channel by way of the explicit cast.
 */
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class ChannelMold : JsonGameMold
    {
        public long uid;
        public long last_id;
        public int limit;

        public long created_ts;

        public ChatMold[] chat;

        public ChannelMold()
            : base("channel")
        {
            
        }

        public override JsonGameMold CloneNew()
        {
            return new ChannelMold();
        }

        protected override object DoClone()
        {
            var clone = new ChannelMold();
            clone.uid = uid;
            clone.last_id = last_id;
            clone.limit = limit;
            clone.created_ts = created_ts;
            // The clone shares this array reference; the ChatMold entries are not duplicated.
            clone.chat = chat;

            return clone;
        }

        public override GameData Convert()
        {
            return (Channel)this;
        }

        public static explicit operator Channel(ChannelMold mold)
        {
            if(mold == null)
            {
                return null;
            }

            return new Channel(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "uid":
                    uid = value.GetLong();
                    break;
                case "last_id":
                    last_id = value.GetLong();
                    break;
                case "limit":
                    // LitJson's explicit int conversion throws InvalidCastException when the JSON
                    // value does not hold an int, such as a string.
                    limit = (int)value;
                    break;
                case "created_ts":
                    created_ts = value.GetLong(false);
                    break;
                case "chat":
                    chat = value.ParseBaseObjectArray<ChatMold>(isMold);
                    break;
            }
        }
    }
}
