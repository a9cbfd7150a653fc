using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
    /// <summary>
    /// Holder class for Cache mold
    /// </summary>
    public class Cache : GameData, INameable
    {
        /// <summary>
        /// Set only from the mold and exposed read-only through SourcePlayerName.
        /// </summary>
        private string _source_player_name;

        private int _source_player_icon;

        public Cache(string type, string subtype) : base(type, subtype)
        {
        }

        public Cache(CacheMold mold) : this(mold.type, mold.subtype)
        {
            Name = mold.name;
            Quantity = mold.quantity;
            Source = mold.source;
            Duration = mold.duration;
            SourcePlayer = mold.source_player;
            CreatedTime = mold.created_ts;
            _source_player_name = mold._source_player_name;
            _source_player_icon = mold._source_player_icon;
        }

        /// <summary>
        /// The item name being cached <see cref="CacheMold.name"/>
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// This is the quantity of the item being cached
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// Where does this cache come from
        /// </summary>
        public int Source { get; set; }

        /// <summary>
        /// The total time the cache lasts
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// The player that the cache is coming from
        /// </summary>
        public long SourcePlayer { get; set; }

        public long CreatedTime { get; set; }


        public string SourcePlayerName
        {
            get
            {
                return _source_player_name;
            }
        }

        public int SourcePlayerIcon
        {
            get
            {
                return _source_player_icon;
            }
        }


        public static explicit operator Cache(CacheMold mold)
        {
            // A null mold converts to a null cache instead of throwing.
            return mold == null ? null : new Cache(mold);
        }

        /// <summary>
        /// Get the name of the item being cached.
        /// </summary>
        public string GetName()
        {
            return Name;
        }

        /// <summary>
        /// Get the amount of time remaining on the cache
        /// </summary>
        public long TimeRemaining()
        {
            // The end time is creation time plus duration, measured against server seconds rather
            // than the device clock. For example, created 1000, duration 600 and server time 1300
            // leave 300. The result goes negative once the end has passed.
            long endTime = CreatedTime + Duration;
            return endTime - TimerManager.GetServerTimeSeconds();
        }

        /// <summary>
        /// Recomputed on every read, and counts as expired at exactly zero seconds left.
        /// </summary>
        public bool IsExpired => TimeRemaining() <= 0;
    }
}
