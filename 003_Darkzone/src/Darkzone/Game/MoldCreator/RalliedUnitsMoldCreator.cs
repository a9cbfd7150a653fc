/*
 * Handles rallied units: the base constructor gets the key "rallied_units", Create returns an
 * empty RalliedUnitsMold, and Convert casts a mold through RalliedUnitsMold to RalliedUnits as
 * game data.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class RalliedUnitsMoldCreator : MoldCreator<RalliedUnitsMold>
    {
        public RalliedUnitsMoldCreator() : base("rallied_units") { }
        public override RalliedUnitsMold Create() { return new RalliedUnitsMold(); }
        public override GameData Convert(JsonGameMold mold) { return (RalliedUnits)(RalliedUnitsMold)mold; }
        public override Type GetMoldClassType() { return typeof(RalliedUnitsMold); }
    }
}
