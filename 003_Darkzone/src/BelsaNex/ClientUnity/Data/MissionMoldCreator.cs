/*
 * Passes "mission" to the MoldCreator base; Create returns a blank MissionMold, GetMoldClassType
 * names that type, and Convert casts a mold to MissionMold, then to Mission.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class MissionMoldCreator : MoldCreator<MissionMold>
	{
		public MissionMoldCreator() : base ("mission")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Mission)(MissionMold)mold; 
		}
		
		public override MissionMold Create()
		{
			return new MissionMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (MissionMold);
		}
	}
}
