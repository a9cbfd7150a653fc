/*
 * Passes "alliance_invite" to the MoldCreator base; Create returns a blank AllianceInviteMold,
 * GetMoldClassType names that type, and Convert casts a mold to AllianceInviteMold, then to
 * AllianceInvite.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class AllianceInviteMoldCreator : MoldCreator<AllianceInviteMold>
	{
		public AllianceInviteMoldCreator() : base ("alliance_invite")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (AllianceInvite)(AllianceInviteMold)mold; 
		}
		
		public override AllianceInviteMold Create()
		{
			return new AllianceInviteMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (AllianceInviteMold);
		}
	}
}
