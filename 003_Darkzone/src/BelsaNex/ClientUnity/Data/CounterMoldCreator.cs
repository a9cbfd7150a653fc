/*
 * Passes "counter" to the MoldCreator base; Create returns a blank CounterMold, GetMoldClassType
 * names that type, and Convert casts a mold to CounterMold, then to Counter.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class CounterMoldCreator : MoldCreator<CounterMold>
	{
		public CounterMoldCreator() : base ("counter")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Counter)(CounterMold)mold; 
		}
		
		public override CounterMold Create()
		{
			return new CounterMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (CounterMold);
		}
	}
}
