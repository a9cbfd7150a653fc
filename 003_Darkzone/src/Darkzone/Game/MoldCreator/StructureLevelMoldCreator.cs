/*
 * Handles structure levels: the base constructor gets the key "structure_level", Create returns an
 * empty StructureLevelMold, and Convert casts a mold through StructureLevelMold to StructureLevel
 * as game data.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class StructureLevelMoldCreator : MoldCreator<StructureLevelMold>
    {
        public StructureLevelMoldCreator() : base("structure_level") { }
        public override StructureLevelMold Create() { return new StructureLevelMold(); }
        public override GameData Convert(JsonGameMold mold) { return (StructureLevel)(StructureLevelMold)mold; }
        public override Type GetMoldClassType() { return typeof(StructureLevelMold); }
    }
}
