/*
 * Registers "carrier_level" with the base MoldCreator; Create returns a new empty CarrierLevelMold
 * and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class CarrierLevelMoldCreator : MoldCreator<CarrierLevelMold>
    {
        public CarrierLevelMoldCreator() : base("carrier_level") { }
        public override CarrierLevelMold Create()
        {
            return new CarrierLevelMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(CarrierLevelMold);
        }
    }
}
