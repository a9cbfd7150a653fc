/*
 * Passes "active_period" to the MoldCreator base; Create returns a blank ActivePeriodMold,
 * GetMoldClassType names that type, and Convert casts a mold to ActivePeriodMold, then to
 * ActivePeriod.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ActivePeriodMoldCreator : MoldCreator<ActivePeriodMold>
	{
		public ActivePeriodMoldCreator() : base ("active_period")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (ActivePeriod)(ActivePeriodMold)mold; 
		}
		
		public override ActivePeriodMold Create()
		{
			return new ActivePeriodMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ActivePeriodMold);
		}
	}
}
