/*
 * Handles requirements: the base constructor gets the key "requirement", Create returns an empty
 * RequirementMold, and Convert casts a mold through RequirementMold to Requirement as game data
 * for callers.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class RequirementMoldCreator : MoldCreator<RequirementMold>
    {
        public RequirementMoldCreator() : base("requirement") { }
        public override RequirementMold Create() { return new RequirementMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Requirement)(RequirementMold)mold; }
        public override Type GetMoldClassType() { return typeof(RequirementMold); }
    }
}
