/*
 * Client-side record of a claimed reward code. The mold constructor passes type and subtype to the
 * GameData base, then copies the player id and the claim timestamp.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class RewardCodeClaimed : GameData
    {
        public RewardCodeClaimed( string type, string subtype ) : base( type, subtype ){}

        public RewardCodeClaimed( RewardCodeClaimedMold mold ) : this(mold.type, mold.subtype)
        {
            Player = mold.player;
            ClaimedTimeStamp = mold.claimed_ts;
        }
        
        public long Player { get; set; }
        
        public long ClaimedTimeStamp { get; set; }

        public static explicit operator RewardCodeClaimed(RewardCodeClaimedMold mold)
        {
            // A null mold gives null instead of throwing in the constructor.
            return mold == null ? null : new RewardCodeClaimed(mold);
        }
    }
}
