/*
 * Holds one entry's standing in a toplist, copied from a ToplistPositionMold: the toplist id, the
 * position, a timestamp and a score. The score is kept privately as a double and read through two
 * getters.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class ToplistPosition : GameData
    {
        private double value;

        public ToplistPosition(string type, string subtype) : base(type, subtype)
        {
        }

        public ToplistPosition(ToplistPositionMold mold) : this(mold.type, mold.subtype)
        {
            this.Toplist = mold.toplist;
            this.Position = mold.position;
            this.Timestamp = mold.timestamp;
            this.value = mold.value;
        }

        public int Toplist { get; set; }

        public int Position { get; set; }

        public long Timestamp { get; set; }

        /// <summary>
        /// Casts the stored double to long, which truncates toward zero, so 1234.9 becomes 1234.
        /// GetDoubleValue keeps the fraction.
        /// </summary>
        public long GetValue()
        {
            return (long) value;
        }

        public double GetDoubleValue()
        {
            return value;
        }
        
        public static explicit operator ToplistPosition(ToplistPositionMold mold)
        {
            return mold == null ? null : new ToplistPosition(mold);
        }
    }
}
