/*
 * Registers "cost" with the base MoldCreator; Create returns a new empty CostMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class CostMoldCreator : MoldCreator<CostMold>
    {
        public CostMoldCreator() : base("cost") { }
        public override CostMold Create()
        {
            return new CostMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(CostMold);
        }
    }
}
