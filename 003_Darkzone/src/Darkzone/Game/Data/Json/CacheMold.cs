/*
 * Carries one cache entry read from JSON, including the player id, name and icon of its source.
 * Convert turns it into a Cache through the explicit cast. OnParseKey fills fields by key and
 * ignores unmatched keys, and DoClone copies every field.
 */
namespace Darkzone.Game.Data.Json
{
    using BelsaNex.ClientUnity.Data;
    using LitJson;
    using BelsaNex.ClientUnity.Data.Interfaces;

    public class CacheMold : JsonGameMold, INameable
    {
        #region Variables

        public string name;
        public int quantity;
        public int source;
        public int duration;
        public long source_player;
        public long created_ts;
        public string _source_player_name;
        public int _source_player_icon;

        #endregion Variables

        public CacheMold()
            : base("cache")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new CacheMold();
        }

        protected override object DoClone()
        {
            // Every field is a number or a string, so this copy shares nothing mutable with the
            // original. Molds that hold nested arrays do not have this property.
            return new CacheMold
            {
                name = name,
                quantity = quantity,
                source = source,
                duration = duration,
                source_player = source_player,
                created_ts = created_ts,
                _source_player_name = _source_player_name,
                _source_player_icon = _source_player_icon
            };
        }

        public override GameData Convert()
        {
            return (Cache)this;
        }

        /// <summary>
        /// A null mold casts to null instead of throwing. Convert never reaches that branch,
        /// because it always passes this.
        /// </summary>
        public static explicit operator Cache(CacheMold mold)
        {
            if (mold == null)
            {
                return null;
            }
            return new Cache(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "name":
                    name = (string)value;
                    break;
                case "quantity":
                    quantity = (int)value;
                    break;
                case "source":
                    source = (int)value;
                    break;
                case "duration":
                    duration = (int)value;
                    break;
                case "source_player":
                    // The player id, the timestamp and the player icon are read with the
                    // false-argument GetLong and GetInt overloads. quantity, source and duration
                    // use direct casts.
                    source_player = value.GetLong(false);
                    break;
                case "created_ts":
                    created_ts = value.GetLong(false);
                    break;
                case "_source_player_name":
                    _source_player_name = (string)value;
                    break;
                case "_source_player_icon":
                    _source_player_icon = value.GetInt(false);
                    break;
            }
        }

        /// <summary>
        /// Returns the raw name for INameable, which is null when no "name" key was parsed.
        /// </summary>
        public string GetName()
        {
            return name;
        }
    }
}
