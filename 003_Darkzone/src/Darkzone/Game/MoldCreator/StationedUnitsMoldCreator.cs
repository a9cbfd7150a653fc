/*
 * Handles stationed units: the base constructor gets the key "stationed_units", Create returns an
 * empty StationedUnitsMold, and Convert casts a mold through StationedUnitsMold to StationedUnits
 * as game data.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class StationedUnitsMoldCreator : MoldCreator<StationedUnitsMold>
    {
        public StationedUnitsMoldCreator() : base("stationed_units") { }
        public override StationedUnitsMold Create() { return new StationedUnitsMold(); }
        public override GameData Convert(JsonGameMold mold) { return (StationedUnits)(StationedUnitsMold)mold; }
        public override Type GetMoldClassType() { return typeof(StationedUnitsMold); }
    }
}
