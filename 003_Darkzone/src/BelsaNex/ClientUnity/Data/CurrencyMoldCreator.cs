/*
 * Passes "currency" to the MoldCreator base; Create returns a blank CurrencyMold, GetMoldClassType
 * names that type, and Convert casts a mold to CurrencyMold, then to Currency.
 */
using BelsaNex.ClientUnity.Data;
using System;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class CurrencyMoldCreator : MoldCreator<CurrencyMold>
	{
		public CurrencyMoldCreator() : base ("currency")
		{
		}
		
		public override GameData Convert (JsonGameMold mold)
		{
			return (Currency)(CurrencyMold)mold; 
		}
		
		public override CurrencyMold Create()
		{
			return new CurrencyMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (CurrencyMold);
		}
	}
}
