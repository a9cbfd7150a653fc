/*
 * Supplies the MoldCreator base with unit handling: the base gets the key "unit", Create returns
 * an empty UnitMold, and Convert casts through UnitMold to Unit.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class UnitMoldCreator : MoldCreator<UnitMold>
    {
        public UnitMoldCreator() : base("unit") { }
        public override UnitMold Create() { return new UnitMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Unit)(UnitMold)mold; }
        public override Type GetMoldClassType() { return typeof(UnitMold); }
    }
}
