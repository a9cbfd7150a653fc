/*
 * Groups the rewards that apply to the core levels from MinCoreLevel to MaxCoreLevel, filled from
 * a RewardBracketMold by copying its bounds and reward list; the explicit cast maps a null mold to
 * null.
 */
using BelsaNex.ClientUnity.Data;
using System.Collections.Generic;

namespace MeltaTro.Data
{
	public class RewardBracket : GameData
	{
		public List<Reward> rewards;

		public RewardBracket( string type, string subtype ) : base(type, subtype)
		{
			rewards = new List<Reward>();
		}
		public RewardBracket( RewardBracketMold mold ) : this(mold.type, mold.subtype)
		{
			MinCoreLevel = mold.min_core_level;
			MaxCoreLevel = mold.max_core_level;

			CopyArrayToList<RewardMold, Reward>( mold.rewards, rewards );
		}

		public int MinCoreLevel
		{
			get;
			set;
		}

		public int MaxCoreLevel
		{
			get;
			set;
		}
		
		#region Cast

		public static explicit operator RewardBracket( RewardBracketMold mold )
		{
			if (mold == null)
			{
				return null;
			}

			return new RewardBracket( mold );
		}
		#endregion // Cast
	}
}
