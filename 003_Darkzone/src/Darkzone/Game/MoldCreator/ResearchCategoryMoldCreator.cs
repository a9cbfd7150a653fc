/*
 * Handles research categories: the base constructor gets the key "research_category", Create
 * returns an empty ResearchCategoryMold, and Convert casts a mold through ResearchCategoryMold to
 * ResearchCategory as game data for callers.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class ResearchCategoryMoldCreator : MoldCreator<ResearchCategoryMold>
    {
        public ResearchCategoryMoldCreator() : base("research_category") { }
        public override ResearchCategoryMold Create() { return new ResearchCategoryMold(); }
        public override GameData Convert(JsonGameMold mold) { return (ResearchCategory)(ResearchCategoryMold)mold; }
        public override Type GetMoldClassType() { return typeof(ResearchCategoryMold); }
    }
}
