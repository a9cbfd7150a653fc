/*
 * Passes "attribute" to MoldCreator; Convert casts a mold to AttributeMold, then to
 * MeltaTro.Data.Attribute, fully qualified so it cannot clash with System.Attribute from the
 * System import.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class AttributeMoldCreator : MoldCreator<AttributeMold>
	{
		public AttributeMoldCreator() : base ("attribute")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (MeltaTro.Data.Attribute)(AttributeMold)mold; 
		}
		
		public override AttributeMold Create()
		{
			return new AttributeMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (AttributeMold);
		}
	}
}
