/*
 * Copies a ToplistPositionMold into game data: the toplist number, the ranked value, the position
 * on that toplist and a timestamp, each kept as a settable property.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data
{
    public class ToplistPosition : GameData
    {
        public ToplistPosition(string type, string subtype) : base(type, subtype) { }

        public ToplistPosition(ToplistPositionMold mold) : this(mold.type, mold.subtype){
            Toplist = mold.toplist;
            Value = mold.value;
            Position = mold.position;
            Timestamp = mold.timestamp;
        }

        public int Toplist { get; set; }

        public long Value { get; set; }

        public int Position { get; set; }

        public long Timestamp { get; set; }
    }
}
