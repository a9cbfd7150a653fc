/*
 * Passes "alliance_control" to the MoldCreator base; Create returns a blank AllianceControlMold,
 * GetMoldClassType names that type, and Convert casts a mold to AllianceControlMold, then to
 * AllianceControl.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class AllianceControlMoldCreator : MoldCreator<AllianceControlMold>
	{
		public AllianceControlMoldCreator() : base ("alliance_control")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (AllianceControl)(AllianceControlMold)mold; 
		}
		
		public override AllianceControlMold Create()
		{
			return new AllianceControlMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (AllianceControlMold);
		}
	}
}
