/*
 * Supplies the MoldCreator base with structure handling: the base constructor gets the key
 * "structure", Create returns an empty StructureMold, and Convert casts a mold through
 * StructureMold to Structure.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class StructureMoldCreator : MoldCreator<StructureMold>
    {
        public StructureMoldCreator() : base("structure") { }
        public override StructureMold Create() { return new StructureMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Structure)(StructureMold)mold; }
        public override Type GetMoldClassType() { return typeof(StructureMold); }
    }
}
