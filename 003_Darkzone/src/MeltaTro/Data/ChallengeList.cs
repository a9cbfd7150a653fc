/*
 * Wraps a ChallengeListMold as game data. The mold constructor copies its pvp flag and converts
 * its challenge array into the challenges list. The explicit cast turns a null mold into null
 * instead of constructing.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class ChallengeList : GameData
    {
        public bool Pvp { get; set; }
        public List<Challenge> challenges;
        public ChallengeList(string type, string subtype) : base(type, subtype)
        {
            challenges = new List<Challenge>();
        }

        public ChallengeList( ChallengeListMold mold ) : this( mold.type, mold.subtype )
        {
            Pvp = mold.pvp;
            CopyArrayToList<ChallengeMold, Challenge>( mold.challenges, challenges );
        }

        public static explicit operator ChallengeList(ChallengeListMold mold)
        {
            if (mold == null)
            {
                return null;
            }

            return new ChallengeList(mold);
        }
    }
}
