/*
 * Handles target unit types: the base constructor gets the key "target_unit_type", Create returns
 * an empty TargetUnitTypeMold, and Convert casts a mold through TargetUnitTypeMold to
 * TargetUnitType as game data.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class TargetUnitTypeMoldCreator : MoldCreator<TargetUnitTypeMold>
    {
        public TargetUnitTypeMoldCreator() : base("target_unit_type") { }
        public override TargetUnitTypeMold Create() { return new TargetUnitTypeMold(); }
        public override GameData Convert(JsonGameMold mold) { return (TargetUnitType)(TargetUnitTypeMold)mold; }
        public override Type GetMoldClassType() { return typeof(TargetUnitTypeMold); }
    }
}
