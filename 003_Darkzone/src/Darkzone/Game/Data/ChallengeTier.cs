/*
 * Pairs a reward with the points needed for it, copied from the mold. PointsRequired is an int,
 * while contribution points are long.
 */
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class ChallengeTier : GameData 
    {
        public ChallengeTier(string type, string subtype) : base(type, subtype)
        {
        }

        public ChallengeTier(ChallengeTierMold mold) : this(mold.type, mold.subtype)
        {
            Reward = (Reward)mold.reward;
            PointsRequired = mold.points_required;
        }

        public Reward Reward { get; set; }
        public int PointsRequired { get; set; }
    }
}
