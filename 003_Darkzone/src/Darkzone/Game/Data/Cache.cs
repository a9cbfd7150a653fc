/*
 * Models a timed cache entry as game data, filled from a mold. TimeRemaining measures CreatedTime
 * plus Duration against the server clock, and IsExpired turns that into a flag.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using LibJsonSchema;
using LitJson;

namespace Darkzone.Game.Data
{
    public class Cache : GameData, INameable
    {
        public Cache(string type, string subtype) : base(type, subtype) { }

        public Cache(CacheMold mold) : this(mold.type, mold.subtype)
        {
            Name = mold.name;
            Quantity = mold.quantity;
            Source = mold.source;
            Duration = mold.duration;
            SourcePlayer = mold.source_player;
            CreatedTime = mold.created_ts;

            // The source player's name and icon come only from the mold and have no setters
            // afterwards.
            _source_player_name = mold._source_player_name;
            _source_player_icon = mold._source_player_icon;
        }

        public string Name { get; set; }
        public int Quantity { get; set; }
        public int Source { get; set; }
        public int Duration { get; set; }
        public long SourcePlayer { get; set; }
        public long CreatedTime { get; set; }

        private string _source_player_name;
        private int _source_player_icon;

        public string SourcePlayerName {
            get { return _source_player_name; }
        }

        public int SourcePlayerIcon {
            get { return _source_player_icon; }
        }

        public string GetName() {
            return Name;
        }

        public long TimeRemaining()
        {
            // Duration must use the same unit as CreatedTime and the server time; for example,
            // created 1000, duration 300 and now 1200 give 100 remaining, or -50 at 1350.
            var endTime = CreatedTime + Duration;

            return endTime - TimerManager.GetServerTimeSeconds();
        }

        public bool IsExpired
        {
            // Recomputed on each read, and a remaining time of exactly zero already counts as
            // expired.
            get { return TimeRemaining() <= 0; }
        }
    }
}
