/*
 * Holds the points, position and timestamp for one challenge id, copied field by field from its
 * mold, with position_ts becoming PositionTime.
 */
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class ChallengePosition : GameData 
    {
        public ChallengePosition(string type, string subtype) : base(type, subtype)
        {
        }

        public ChallengePosition(ChallengePositionMold mold) : this(mold.type, mold.subtype)
        {
            Points = mold.points;
            Position = mold.position;
            Challenge = mold.challenge;
            PositionTime = mold.position_ts;
        }

        public long Points { get; set; }
        public int Position { get; set; }
        public long Challenge { get; set; }
        public long PositionTime { get; set; }
    }
}
