/*
 * Handles unit groups: the base constructor gets the key "unit_group", Create returns an empty
 * UnitGroupMold, and Convert casts a mold through UnitGroupMold to UnitGroup as game data.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class UnitGroupMoldCreator : MoldCreator<UnitGroupMold>
    {
        public UnitGroupMoldCreator() : base("unit_group") { }
        public override UnitGroupMold Create() { return new UnitGroupMold(); }
        public override GameData Convert(JsonGameMold mold) { return (UnitGroup)(UnitGroupMold)mold; }
        public override Type GetMoldClassType() { return typeof(UnitGroupMold); }
    }
}
