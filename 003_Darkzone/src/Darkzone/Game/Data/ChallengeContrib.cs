/*
 * Tracks one player's points toward one challenge. It is built either from a server mold or fresh
 * through Create. Create copies the challenge's point source, end time and alliance requirement as
 * values, so later changes to the Challenge object do not show here. Points grow through
 * AddPoints, which checks IsActive against server time, so points stop counting once the end time
 * is reached.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientFramework.Time;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class ChallengeContrib : GameData
    {
        public ChallengeContrib(string type, string subtype) : base(type, subtype)
        {
        }

        public ChallengeContrib(ChallengeContribMold mold) : this(mold.type, mold.subtype)
        {
            Points = mold.points;
            PositionPoints = mold.position_points;
            CoreLevel = mold.core_level;
            PointSource = (ChallengePoint)mold.point_source;
            Challenge = mold.challenge;
            Owner = mold.owner;
            EndTime = mold.end_ts;
            RequireAlliance = mold.require_alliance;
            Position = mold.position;
            PositionTime = mold.position_ts;
            ClaimedPosition = mold.claimed_position;
            ClaimedTier = mold.claimed_tier;
        }

        public long Points { get; set; }
        public long PositionPoints { get; set; }
        public int CoreLevel { get; set; }
        public ChallengePoint PointSource {get; set; }
        public long Challenge { get; set; }
        public long Owner { get; set; }
        public long EndTime { get; set; }
        public bool RequireAlliance { get; set; }
        public int Position { get; set; }
        public long PositionTime { get; set; }
        public bool ClaimedPosition { get; set; }
        public int ClaimedTier { get; set; }

        public bool IsActive()
        {
            // The comparison is strict: with EndTime 1000, a server time of 999 is active but 1000
            // is not.
            return EndTime > TimerManager.GetServerTimeSeconds();
        }

        public void AddPoints(long points)
        {
            // Points added after the end time are dropped without notice. Negative values are not
            // rejected and lower the total.
            if (IsActive())
            {
                Points += points;
            }
        }

        public static ChallengeContrib Create(Player player, Challenge challenge)
        {
            ChallengeContrib data = new ChallengeContrib("challenge_contrib", "challenge_contrib");
            data.Challenge = challenge.UniqueId;
            data.Owner = player.UniqueId;
            Structure hq = player.GetHome().GetStructureByBuildingType(StructureType.Headquarters);
            // The core level comes from the home's headquarters at creation time and falls back to
            // 0 when the home has no such structure.
            data.CoreLevel = hq != null ? hq.Level : 0;
            data.Points = 0;
            data.PositionPoints = 0;
            data.PointSource = challenge.PointSource;
            data.EndTime = challenge.EndTime;
            data.RequireAlliance = challenge.RequireAlliance;
            // Position, PositionTime and ClaimedTier start at -1 rather than 0, unlike the point
            // totals above.
            data.Position = -1;
            data.PositionTime = -1;
            data.ClaimedPosition = false;
            data.ClaimedTier = -1;
            return data;
        }
    }
}
