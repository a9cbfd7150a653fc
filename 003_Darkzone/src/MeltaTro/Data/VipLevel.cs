/*
 * Describes one VIP level: a required points value, instant-finish seconds, a reward, and private
 * lists of stats and mission categories converted from the mold. The (type, subtype) constructor
 * creates both lists, and the mold constructor fills them.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class VipLevel : GameData
    {
        public long PointsRequired { get; set; }
        public int InstantFinishSeconds;
        public Reward Reward;
        private List<Stat> stats;
        private List<MissionCategory> missionGenerate;

        public VipLevel(string type, string subtype) : base(type, subtype)
        {
            stats = new List<Stat>();
            missionGenerate = new List<MissionCategory>();
        }

        public VipLevel( VipLevelMold level ) : this( level.type, level.subtype )
        {
            PointsRequired = level.points_required;
            InstantFinishSeconds = level.instant_finish_seconds;
            Reward = (Reward)level.reward;
            CopyArrayToList<StatMold, Stat>( level.stats, stats );
            CopyArrayToList<MissionCategoryMold, MissionCategory>( level.mission_generate, missionGenerate );
        }

        public static explicit operator VipLevel(VipLevelMold mold)
        {
            if (mold == null)
            {
                return null;
            }

            return new VipLevel(mold);
        }

        public Stat GetStat(string subtype)
        {
            // Looks the stat up by subtype through stats.Get.
            return stats.Get(subtype);
        }

        public List<Stat> GetStats()
        {
            // Returns the private list itself, so a caller's changes show up in this level.
            // GetMissionGenerate does the same.
            return stats;
        }

        public List<MissionCategory> GetMissionGenerate()
        {
            return missionGenerate;
        }
    }
}
