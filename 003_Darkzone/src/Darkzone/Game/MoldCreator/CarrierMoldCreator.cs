/*
 * Registers "carrier" with the base MoldCreator; Create returns a new empty CarrierMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class CarrierMoldCreator : MoldCreator<CarrierMold>
    {
        public CarrierMoldCreator() : base("carrier") { }
        public override CarrierMold Create()
        {
            return new CarrierMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(CarrierMold);
        }
    }
}
