/*
 * Holds a challenge bracket read from its mold, with the core level range it covers and its tiers.
 * The tiers are copied into a list that the base constructor creates before the mold constructor
 * fills it.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System.Collections.Generic;

namespace Darkzone.Game.Data
{
	public class ChallengeBracket : GameData
	{	
		public List<ChallengeTier> tiers;
		
		public ChallengeBracket(string type, string subtype) : base(type, subtype)
		{
			this.tiers = new List<ChallengeTier>();
		}

		public ChallengeBracket(ChallengeBracketMold mold) : this(mold.type, mold.subtype)
		{
			this.MinCoreLevel = mold.min_core_level;
			this.MaxCoreLevel = mold.max_core_level;
			CopyArrayToList(mold.tiers, tiers);
		}
		public int MinCoreLevel { get; set; }

		public int MaxCoreLevel { get; set; }
	}

}
