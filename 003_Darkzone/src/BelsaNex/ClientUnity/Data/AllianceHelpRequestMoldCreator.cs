/*
 * Passes "alliance_help_request" to the MoldCreator base; Create returns a blank
 * AllianceHelpRequestMold, GetMoldClassType names that type, and Convert casts a mold to
 * AllianceHelpRequestMold, then to AllianceHelpRequest.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class AllianceHelpRequestMoldCreator : MoldCreator<AllianceHelpRequestMold>
	{
		public AllianceHelpRequestMoldCreator() : base ("alliance_help_request")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (AllianceHelpRequest)(AllianceHelpRequestMold)mold; 
		}
		
		public override AllianceHelpRequestMold Create()
		{
			return new AllianceHelpRequestMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (AllianceHelpRequestMold);
		}
	}
}
