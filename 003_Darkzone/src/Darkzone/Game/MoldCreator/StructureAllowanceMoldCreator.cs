/*
 * Handles structure allowances: the base constructor gets the key "structure_allowance", Create
 * returns an empty StructureAllowanceMold, and Convert casts a mold through StructureAllowanceMold
 * to StructureAllowance as game data for its callers.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class StructureAllowanceMoldCreator : MoldCreator<StructureAllowanceMold>
    {
        public StructureAllowanceMoldCreator() : base("structure_allowance") { }
        public override StructureAllowanceMold Create() { return new StructureAllowanceMold(); }
        public override GameData Convert(JsonGameMold mold) { return (StructureAllowance)(StructureAllowanceMold)mold; }
        public override Type GetMoldClassType() { return typeof(StructureAllowanceMold); }
    }
}
