/*
 * Passes "grid_node" to the MoldCreator base; Create returns a blank GridNodeMold,
 * GetMoldClassType names that type, and Convert casts a mold to GridNodeMold, then to GridNode.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class GridNodeMoldCreator : MoldCreator<GridNodeMold>
	{
		public GridNodeMoldCreator() : base ("grid_node")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (GridNode)(GridNodeMold)mold; 
		}
		
		public override GridNodeMold Create()
		{
			return new GridNodeMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (GridNodeMold);
		}
	}
}
