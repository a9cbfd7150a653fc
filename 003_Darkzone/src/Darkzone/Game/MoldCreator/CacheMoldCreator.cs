/*
 * Registers "cache" with the base MoldCreator; Create returns a new empty CacheMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class CacheMoldCreator : MoldCreator<CacheMold>
    {
        public CacheMoldCreator() : base("cache") { }
        public override CacheMold Create()
        {
            return new CacheMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(CacheMold);
        }
    }
}
