/*
 * Registers "city" with the base MoldCreator; Create returns a new empty CityMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class CityMoldCreator : MoldCreator<CityMold>
    {
        public CityMoldCreator() : base("city") { }
        public override CityMold Create()
        {
            return new CityMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(CityMold);
        }
    }
}
