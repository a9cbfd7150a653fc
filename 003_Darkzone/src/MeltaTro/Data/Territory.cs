/*
 * Builds a GameData subclass that holds a list of grid nodes and a unique id, either empty from a
 * type pair or filled from a mold.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public class Territory : GameData
	{
		public List<GridNode> grid;
		
		public Territory(string type, string subtype) : base(type, subtype)
		{
			grid = new List<GridNode>();
		}

		public Territory( TerritoryMold mold ) : this(mold.type, mold.subtype)
		{
			CopyArrayToList(mold.grid, grid);
			this.UniqueId = mold.uid;
		}

		public long UniqueId { get; set; }
		
		public static explicit operator Territory(TerritoryMold mold)
		{
			// A null mold converts to null instead of throwing.
			if (mold == null)
			{
				return null;
			}
			return new Territory(mold);
		}
	}
}
