using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	/// <summary>
	/// Registers the "title" key so TitleMold entries are turned into Title game objects.
	/// </summary>
	public class TitleMoldCreator : MoldCreator<TitleMold>
	{
		public TitleMoldCreator() : base ("title")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			// The inner cast throws if the mold given is not a TitleMold.
			return (Title)(TitleMold)mold; 
		}
		
		public override TitleMold Create()
		{
			return new TitleMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (TitleMold);
		}
	}
}
