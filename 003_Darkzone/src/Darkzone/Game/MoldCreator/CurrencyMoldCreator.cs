/*
 * Registers "currency" with the base MoldCreator; Create returns a new empty CurrencyMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class CurrencyMoldCreator : MoldCreator<CurrencyMold>
    {
        public CurrencyMoldCreator() : base("currency") { }
        public override CurrencyMold Create()
        {
            return new CurrencyMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(CurrencyMold);
        }
    }
}
