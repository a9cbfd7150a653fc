/*
 * Supplies the MoldCreator base with research handling: the base constructor gets the key
 * "research", Create returns an empty ResearchMold, and Convert casts a mold through ResearchMold
 * to Research.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class ResearchMoldCreator : MoldCreator<ResearchMold>
    {
        public ResearchMoldCreator() : base("research") { }
        public override ResearchMold Create() { return new ResearchMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Research)(ResearchMold)mold; }
        public override Type GetMoldClassType() { return typeof(ResearchMold); }
    }
}
