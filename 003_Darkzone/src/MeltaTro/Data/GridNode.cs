/*
 * Holds an X and Y grid coordinate as game data, built from a GridNodeMold, from a type and
 * subtype, or straight from two integers.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class GridNode : GameData
    {
        public GridNode(GridNodeMold mold) : this(mold.type, mold.subtype)
        {
            this.X = mold.x;
            this.Y = mold.y;
        }

        public GridNode(string type, string subtype) : base(type, subtype)
        {
        }

        /// <summary>
        /// Sets both type and subtype to "grid_node", so a node made from bare coordinates needs no
        /// mold.
        /// </summary>
        public GridNode(int x, int y) : base("grid_node", "grid_node")
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }
        public int Y { get; set; }

        public static explicit operator GridNode(GridNodeMold mold)
        {
            return mold == null ? null : new GridNode(mold);
        }
    }
}
