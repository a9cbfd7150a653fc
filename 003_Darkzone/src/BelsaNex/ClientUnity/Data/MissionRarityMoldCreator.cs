/*
 * Passes "mission_rarity" to the MoldCreator base; Create returns a blank MissionRarityMold,
 * GetMoldClassType names that type, and Convert casts a mold to MissionRarityMold, then to
 * MissionRarity.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class MissionRarityMoldCreator : MoldCreator<MissionRarityMold>
	{
		public MissionRarityMoldCreator() : base ("mission_rarity")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (MissionRarity)(MissionRarityMold)mold; 
		}
		
		public override MissionRarityMold Create()
		{
			return new MissionRarityMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (MissionRarityMold);
		}
	}
}
