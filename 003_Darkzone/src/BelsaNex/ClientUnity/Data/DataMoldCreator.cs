/*
 * Passes "data" to MoldCreator; Convert casts a mold to DataMold, then to MeltaTro.Data.Data,
 * written in full because Data alone would name a namespace here.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class DataMoldCreator : MoldCreator<DataMold>
	{
		public DataMoldCreator() : base ("data")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (MeltaTro.Data.Data)(DataMold)mold; 
		}
		
		public override DataMold Create()
		{
			return new DataMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (DataMold);
		}
	}
}
