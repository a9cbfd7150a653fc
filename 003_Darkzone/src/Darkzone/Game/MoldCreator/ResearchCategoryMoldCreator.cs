using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator turns into a
    /// ResearchCategoryMold.
    /// </summary>
    public class ResearchCategoryMoldCreator : MoldCreator<ResearchCategoryMold>
    {
        public ResearchCategoryMoldCreator() : base("research_category") { }
        public override ResearchCategoryMold Create() { return new ResearchCategoryMold(); }
        public override Type GetMoldClassType() { return typeof(ResearchCategoryMold); }
    }
}
