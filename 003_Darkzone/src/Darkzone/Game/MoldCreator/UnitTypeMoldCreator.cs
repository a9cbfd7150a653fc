/*
 * Handles unit types: the base constructor gets the key "unit_type", Create returns an empty
 * UnitTypeMold, and Convert casts a mold through UnitTypeMold to UnitType as game data.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class UnitTypeMoldCreator : MoldCreator<UnitTypeMold>
    {
        public UnitTypeMoldCreator() : base("unit_type") { }
        public override UnitTypeMold Create() { return new UnitTypeMold(); }
        public override GameData Convert(JsonGameMold mold) { return (UnitType)(UnitTypeMold)mold; }
        public override Type GetMoldClassType() { return typeof(UnitTypeMold); }
    }
}
