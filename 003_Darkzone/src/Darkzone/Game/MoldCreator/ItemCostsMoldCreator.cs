/*
 * Registers "item_costs" with the base MoldCreator; Create returns a new empty ItemCostsMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class ItemCostsMoldCreator : MoldCreator<ItemCostsMold>
    {
        public ItemCostsMoldCreator() : base("item_costs") { }
        public override ItemCostsMold Create()
        {
            return new ItemCostsMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ItemCostsMold);
        }
    }
}
