/*
 * Passes "alliance_help" to the MoldCreator base; Create returns a blank AllianceHelpMold,
 * GetMoldClassType names that type, and Convert casts a mold to AllianceHelpMold, then to
 * AllianceHelp.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class AllianceHelpMoldCreator : MoldCreator<AllianceHelpMold>
	{
		public AllianceHelpMoldCreator() : base ("alliance_help")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (AllianceHelp)(AllianceHelpMold)mold; 
		}
		
		public override AllianceHelpMold Create()
		{
			return new AllianceHelpMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (AllianceHelpMold);
		}
	}
}
