/*
 * Registers "grid_node" with the base MoldCreator; Create returns a new empty GridNodeMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class GridNodeMoldCreator : MoldCreator<GridNodeMold>
    {
        public GridNodeMoldCreator() : base("grid_node") { }
        public override GridNodeMold Create()
        {
            return new GridNodeMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(GridNodeMold);
        }
    }
}
