using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator builds as UnitMold.
    /// </summary>
    public class UnitMoldCreator : MoldCreator<UnitMold>
    {
        public UnitMoldCreator() : base("unit") { }
        public override UnitMold Create() { return new UnitMold(); }
        public override Type GetMoldClassType() { return typeof(UnitMold); }
    }
}
