/*
 * Passes "cost" to MoldCreator; Create returns a blank CostMold, GetMoldClassType names that type,
 * and Convert casts a mold to CostMold, then to Cost.
 */
using BelsaNex.ClientUnity.Data;
using System;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class CostMoldCreator : MoldCreator<CostMold>
	{
		public CostMoldCreator() : base ("cost")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Cost)(CostMold)mold; 
		}
		
		public override CostMold Create()
		{
			return new CostMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (CostMold);
		}
	}
}
