/*
 * Registers "location" with the base MoldCreator; Create returns a new empty LocationMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class LocationMoldCreator : MoldCreator<LocationMold>
    {
        public LocationMoldCreator() : base("location") { }
        public override LocationMold Create()
        {
            return new LocationMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(LocationMold);
        }
    }
}
