/*
 * Passes "alliance_rank" to the MoldCreator base; Create returns a blank AllianceRankMold,
 * GetMoldClassType names that type, and Convert casts a mold to AllianceRankMold, then to
 * AllianceRank.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class AllianceRankMoldCreator : MoldCreator<AllianceRankMold>
	{
		public AllianceRankMoldCreator() : base ("alliance_rank")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (AllianceRank)(AllianceRankMold)mold; 
		}
		
		public override AllianceRankMold Create()
		{
			return new AllianceRankMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (AllianceRankMold);
		}
	}
}
