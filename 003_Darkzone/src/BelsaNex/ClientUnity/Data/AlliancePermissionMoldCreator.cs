/*
 * Passes "alliance_permission" to the MoldCreator base; Create returns a blank
 * AlliancePermissionMold, GetMoldClassType names that type, and Convert casts a mold to
 * AlliancePermissionMold, then to AlliancePermission.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class AlliancePermissionMoldCreator : MoldCreator<AlliancePermissionMold>
	{
		public AlliancePermissionMoldCreator() : base ("alliance_permission")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (AlliancePermission)(AlliancePermissionMold)mold; 
		}
		
		public override AlliancePermissionMold Create()
		{
			return new AlliancePermissionMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (AlliancePermissionMold);
		}
	}
}
