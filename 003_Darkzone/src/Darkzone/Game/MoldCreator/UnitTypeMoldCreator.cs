using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator builds as UnitTypeMold.
    /// </summary>
    public class UnitTypeMoldCreator : MoldCreator<UnitTypeMold>
    {
        public UnitTypeMoldCreator() : base("unit_type") { }
        public override UnitTypeMold Create() { return new UnitTypeMold(); }
        public override Type GetMoldClassType() { return typeof(UnitTypeMold); }
    }
}
