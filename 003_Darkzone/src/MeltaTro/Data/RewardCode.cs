/*
 * Describes a redeemable code: its text, limit, expiry timestamp, attached Reward and the list of
 * claim records, all copied from a RewardCodeMold; the explicit cast turns a null mold into null.
 */
using BelsaNex.ClientUnity.Data;
using System.Collections.Generic;

namespace MeltaTro.Data
{
	public class RewardCode : GameData
	{
		public List<RewardCodeClaimed> claimedBy;

		public RewardCode( string type, string subtype ) : base( type, subtype )
		{
			claimedBy = new List<RewardCodeClaimed>();
		}
		public RewardCode( RewardCodeMold mold ) : this( mold.type, mold.subtype )
		{
			UniqueId = mold.uid;
			Code = mold.code;
			Limit = mold.limit;
			ExpireTimeStamp = mold.expire_ts;
			// Goes through Reward's explicit cast, so a mold without a reward leaves Reward null
			// rather than failing.
			Reward = (Reward)mold.reward;

			CopyArrayToList<RewardCodeClaimedMold, RewardCodeClaimed>( mold.claimed_by, claimedBy );
		}
		
		public long UniqueId
		{
			get;
			set;
		}

		public string Code
		{
			get;
			set;
		}

		public int Limit
		{
			get;
			set;
		}

		public long ExpireTimeStamp
		{
			get;
			set;
		}

		public Reward Reward
		{
			get;
			set;
		}

		#region Cast

		public static explicit operator RewardCode( RewardCodeMold mold )
		{
			if (mold == null)
			{
				return null;
			}

			return new RewardCode( mold );
		}
		#endregion // Cast
	}
}
