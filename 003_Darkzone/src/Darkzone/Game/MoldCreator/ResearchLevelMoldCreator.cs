/*
 * Handles research levels: the base constructor gets the key "research_level", Create returns an
 * empty ResearchLevelMold, and Convert casts a mold through ResearchLevelMold to ResearchLevel as
 * game data.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class ResearchLevelMoldCreator : MoldCreator<ResearchLevelMold>
    {
        public ResearchLevelMoldCreator() : base("research_level") { }
        public override ResearchLevelMold Create() { return new ResearchLevelMold(); }
        public override GameData Convert(JsonGameMold mold) { return (ResearchLevel)(ResearchLevelMold)mold; }
        public override Type GetMoldClassType() { return typeof(ResearchLevelMold); }
    }
}
