/*
 * Passes "alliance" to the MoldCreator base; Create returns a blank AllianceMold, GetMoldClassType
 * names that type, and Convert casts a mold to AllianceMold, then to Alliance.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class AllianceMoldCreator : MoldCreator<AllianceMold>
	{
		public AllianceMoldCreator() : base ("alliance")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Alliance)(AllianceMold)mold; 
		}
		
		public override AllianceMold Create()
		{
			return new AllianceMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (AllianceMold);
		}
	}
}
