/*
 * Turns challenge records from mold objects into game data types: a player's contribution to a
 * challenge, a ranked position, a reward band over a position range, and a points tier with its
 * reward. Each type can be built from a type and subtype pair, from its mold through a
 * constructor, or through an explicit cast from the mold. ChallengeContrib also makes fresh
 * records for a player and only adds points while the challenge is still running by server time.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity;
using BelsaNex.ClientFramework.Time;
using System.Timers;


namespace MeltaTro.Data
{
    public class ChallengeContrib : GameData
    {
        public ChallengeContrib(string type, string subtype) : base(type, subtype)
        {

        }
        /// <summary>
        /// Copies every mold field. point_source is cast straight to ChallengePoint, so the mold's
        /// number must match an enum value.
        /// </summary>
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
        public ChallengePoint PointSource { get; set; }
        public long Challenge { get; set; }
        public long Owner { get; set; }
        public long EndTime { get; set; }
        public bool RequireAlliance { get; set; }

        public int Position { get; set; }
        public long PositionTime { get; set; }
        public bool ClaimedPosition { get; set; }
        public int ClaimedTier { get; set; }

        /// <summary>
        /// A null mold gives null instead of reaching the constructor, which reads mold.type first.
        /// This lets callers convert molds that may be missing without checking them first.
        /// </summary>
        public static explicit operator ChallengeContrib(ChallengeContribMold mold)
        {
            if (mold == null)
            {
                return null;
            }
            return new ChallengeContrib(mold);
        }

        /// <summary>
        /// The end time must be strictly later than the server time in seconds. For example,
        /// EndTime 1000 at server time 1000 is already inactive, while at 999 it is still active.
        /// </summary>
        public bool IsActive()
        {
            return EndTime > TimerManager.GetServerTimeSeconds();
        }

        /// <summary>
        /// Points given after the challenge ends are dropped without notice. PositionPoints is
        /// never changed here.
        /// </summary>
        public void AddPoints(long points)
        {
            if (IsActive())
            {
                Points += points;
            }
        }

        /// <summary>
        /// Builds a new, unsaved contribution from the challenge's id, point source, end time and
        /// alliance rule, with the player as owner.
        /// </summary>
        public static ChallengeContrib Create(Player player, Challenge challenge)
        {
            ChallengeContrib contrib = new ChallengeContrib("challenge_contrib", "challenge_contrib");
            contrib.Challenge = challenge.UniqueId;
            contrib.Owner = player.UniqueId;
            // The core level comes from the Headquarters structure's level. If no such structure
            // is found, the level is 0.
            contrib.CoreLevel = player.GetHome().GetStructureByBuildingType(StructureType.Headquarters)?.Level ?? 0;
            contrib.Points = 0;
            contrib.PositionPoints = 0;
            contrib.PointSource = challenge.PointSource;
            contrib.EndTime = challenge.EndTime;
            contrib.RequireAlliance = challenge.RequireAlliance;
            // A value of -1 marks a position, position time and claimed tier that are not set yet.
            // Points start at 0 and nothing is claimed.
            contrib.Position = -1;
            contrib.PositionTime = -1;
            contrib.ClaimedPosition = false;
            contrib.ClaimedTier = -1;
            return contrib;
        }
    }

    public class ChallengePosition : GameData
    {
        public ChallengePosition(string type, string subtype) : base(type, subtype)
        {

        }
        /// <summary>
        /// Copies the ranked points, position, challenge id and position timestamp from the mold.
        /// </summary>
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

        public static explicit operator ChallengePosition(ChallengePositionMold mold)
        {
            if (mold == null)
            {
                return null;
            }
            return new ChallengePosition(mold);
        }
    }

    public class ChallengePositionBonus : GameData
    {
        public ChallengePositionBonus(string type, string subtype) : base(type, subtype)
        {

        }
        /// <summary>
        /// The reward is converted from the mold with the explicit Reward cast. The position bounds
        /// are copied as they are.
        /// </summary>
        public ChallengePositionBonus(ChallengePositionBonusMold mold) : this(mold.type, mold.subtype)
        {
            Reward = (Reward)mold.reward;
            MaxPosition = mold.max_position;
            MinPosition = mold.min_position;
        }


        public Reward Reward { get; set; }
        public int MaxPosition { get; set; }
        public int MinPosition { get; set; }

        public static explicit operator ChallengePositionBonus(ChallengePositionBonusMold mold)
        {
            if (mold == null)
            {
                return null;
            }
            return new ChallengePositionBonus(mold);
        }
    }

    public class ChallengeTier : GameData
    {
        public ChallengeTier(string type, string subtype) : base(type, subtype)
        {

        }
        /// <summary>
        /// Pairs a reward, converted with the Reward cast, with the points needed to reach this
        /// tier.
        /// </summary>
        public ChallengeTier(ChallengeTierMold mold) : this(mold.type, mold.subtype)
        {
            Reward = (Reward)mold.reward;
            PointsRequired = mold.points_required;
        }


        public Reward Reward { get; set; }
        public int PointsRequired { get; set; }

        public static explicit operator ChallengeTier(ChallengeTierMold mold)
        {
            if (mold == null)
            {
                return null;
            }
            return new ChallengeTier(mold);
        }
    }
}
