using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator builds as
    /// UnitGroupMold.
    /// </summary>
    public class UnitGroupMoldCreator : MoldCreator<UnitGroupMold>
    {
        public UnitGroupMoldCreator() : base("unit_group") { }
        public override UnitGroupMold Create() { return new UnitGroupMold(); }
        public override Type GetMoldClassType() { return typeof(UnitGroupMold); }
    }
}
