/*
 * Describes one alliance cache level, holding the XP needed to reach it and the stats it grants.
 * Alliance walks an ordered list of these to find its current and next level, and asks the current
 * level for stats. Instances come from AllianceCacheLevelMold through the constructor or the
 * explicit cast, which maps a null mold to null.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
    public class AllianceCacheLevel : GameData, IStatContainer
    {
        public int XpRequired { get; set; }
        public List<Stat> stats;

        public AllianceCacheLevel(string type, string subtype) :
            base(type, subtype)
        {
            stats = new List<Stat>();
        }

        public AllianceCacheLevel(AllianceCacheLevelMold mold) :
            this(mold.type, mold.subtype)
        {
            XpRequired = mold.xp_required;
            CopyArrayToList<StatMold, Stat>(mold.stats, stats);
        }

        public static explicit operator AllianceCacheLevel(AllianceCacheLevelMold mold)
        {
            if (null == mold)
            {
                return null;
            }

            return new AllianceCacheLevel(mold);
        }

        /// <summary>
        /// Looks the stat up by subtype in the stats list through the Get helper.
        /// </summary>
        public Stat GetStat(string subtype)
        {
            return stats.Get(subtype);
        }
    }
}
