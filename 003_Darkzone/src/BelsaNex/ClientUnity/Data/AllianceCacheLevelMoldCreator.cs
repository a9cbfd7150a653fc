/*
 * Passes "alliance_cache_level" to the MoldCreator base; Create returns a blank
 * AllianceCacheLevelMold, GetMoldClassType names that type, and Convert casts a mold to
 * AllianceCacheLevelMold, then to AllianceCacheLevel.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class AllianceCacheLevelMoldCreator : MoldCreator<AllianceCacheLevelMold>
	{
		public AllianceCacheLevelMoldCreator() : base ("alliance_cache_level")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (AllianceCacheLevel)(AllianceCacheLevelMold)mold; 
		}
		
		public override AllianceCacheLevelMold Create()
		{
			return new AllianceCacheLevelMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (AllianceCacheLevelMold);
		}
	}
}
