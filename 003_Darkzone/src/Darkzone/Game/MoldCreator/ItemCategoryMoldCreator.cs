/*
 * Registers "item_category" with the base MoldCreator; Create returns a new empty ItemCategoryMold
 * and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class ItemCategoryMoldCreator : MoldCreator<ItemCategoryMold>
    {
        public ItemCategoryMoldCreator() : base("item_category") { }
        public override ItemCategoryMold Create()
        {
            return new ItemCategoryMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ItemCategoryMold);
        }
    }
}
