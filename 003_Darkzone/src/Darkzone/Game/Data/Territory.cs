/*
 * Holds a territory's unique id and its grid nodes, copied from the mold into a list that the
 * basic constructor allocates, so the copy always has a target.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data
{
    public class Territory : GameData
    {
        public Territory(string type, string subtype)
            : base(type, subtype)
        {
            this.grid = new List<GridNode>();
        }

        public Territory(Json.TerritoryMold mold) : this(mold.type, mold.subtype)
        {
            CopyArrayToList(mold.grid, this.grid);
            this.UniqueId = mold.uid;
        }

        public long UniqueId { get; set; }

		public List<GridNode> grid;
	}
}
