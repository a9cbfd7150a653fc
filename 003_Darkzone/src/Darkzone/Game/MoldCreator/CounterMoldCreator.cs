/*
 * Registers "counter" with the base MoldCreator; Create returns a new empty CounterMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class CounterMoldCreator : MoldCreator<CounterMold>
    {
        public CounterMoldCreator() : base("counter") { }
        public override CounterMold Create()
        {
            return new CounterMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(CounterMold);
        }
    }
}
