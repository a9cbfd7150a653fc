/*
 * Represents a timed challenge built from a ChallengeMold. The mold's scalar fields are copied
 * onto properties, and its bracket, position-bonus and purchase arrays are loaded into lists that
 * the chained constructor has already created. GetChallengeBracket then scans those brackets to
 * pick the one that applies to a given headquarters level.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System.Collections.Generic;

namespace Darkzone.Game.Data
{
    public class Challenge : GameData
    {
        public List<ChallengeBracket> brackets;
        public List<ChallengePositionBonus> positionBonuses;
        public List<Purchase> purchases;

        /// <summary>
        /// Ten ChallengePoint values held statically, shared by every challenge instance and not
        /// read from any mold.
        /// </summary>
        public static readonly ChallengePoint[] MegaPointSources = new ChallengePoint[] {
            ChallengePoint.GainCurrencies,
            ChallengePoint.GainPower,
            ChallengePoint.SpinCurrency,
            ChallengePoint.HeroXp,
            ChallengePoint.KillLocationUnits,
            ChallengePoint.StealCurrencies,
            ChallengePoint.DamageCities,
            ChallengePoint.DestroyCities,
            ChallengePoint.KillPlayerUnits,
            ChallengePoint.CollectMissions
        };

        public Challenge(string type, string subtype) :base(type, subtype)
        {
            brackets = new List<ChallengeBracket>();
            positionBonuses = new List<ChallengePositionBonus>();
            purchases = new List<Purchase>();
        }

        /// <summary>
        /// Chains to the type/subtype constructor first so the three lists exist before
        /// CopyArrayToList fills them.
        /// </summary>
        public Challenge(ChallengeMold mold):this(mold.type, mold.subtype)
        {
            UniqueId = mold.uid;
            Name = mold.name;
            RealmUid = mold.realm;
            StartTime = mold.start_ts;
            EndTime = mold.end_ts;
            Processed = mold.processed;
            RequireAlliance = mold.require_alliance;
            // Direct cast with no range check, so a mold value with no matching ChallengePoint
            // member is still accepted.
            PointSource = (ChallengePoint) mold.point_source;

            CopyArrayToList(mold.brackets, brackets);
            CopyArrayToList(mold.position_bonuses, positionBonuses);
            CopyArrayToList(mold.purchases, purchases);
        }

        public long UniqueId { get; set; }

        public string Name { get; set; }

        public long RealmUid { get; set; }

        public long StartTime { get; set; }

        public long EndTime { get; set; }

        public bool Processed { get; set; }

        public bool RequireAlliance { get; set; }

        public ChallengePoint PointSource { get; set; }

        /// <summary>
        /// Range bounds are inclusive, and the loop has no break, so when brackets overlap the last
        /// match wins: with brackets 1–10 and 5–15, level 7 returns the second. A level outside
        /// every range returns null.
        /// </summary>
        public ChallengeBracket GetChallengeBracket(int headquartersLevel)
        {
            ChallengeBracket bracket = null;
            for(int i = 0; i < brackets.Count; i++)
            {
                if (headquartersLevel >= brackets[i].MinCoreLevel && headquartersLevel <= brackets[i].MaxCoreLevel)
                {
                 bracket = brackets[i];
                }             
            }
            return bracket;
        }
    }
}
