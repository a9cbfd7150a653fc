/*
 * Registers "item" with the base MoldCreator; Create returns a new empty ItemMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class ItemMoldCreator : MoldCreator<ItemMold>
    {
        public ItemMoldCreator() : base("item") { }
        public override ItemMold Create()
        {
            return new ItemMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ItemMold);
        }
    }
}
