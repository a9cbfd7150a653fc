/*
 * Wraps a period's start and end timestamps, read from an ActivePeriodMold, as game data keyed by
 * type and subtype.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class ActivePeriod : GameData
    {
        public ActivePeriod(string type, string subtype) : base(type, subtype)
        {

        }

        /// <summary>
        /// Chains to the type/subtype constructor first, then copies start_ts and end_ts; a null
        /// mold throws here, so use the explicit cast when it may be null.
        /// </summary>
        public ActivePeriod(ActivePeriodMold mold) : this(mold.type, mold.subtype)
        {
            StartTimeStamp = mold.start_ts;
            EndTimeStamp = mold.end_ts;
        }

        public long StartTimeStamp { get; set; }

        public long EndTimeStamp { get; set; }

        public static explicit operator ActivePeriod(ActivePeriodMold mold)
        {
            return mold == null ? null : new ActivePeriod(mold);
        }
    }
}
