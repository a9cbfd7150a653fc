/*
 * Supplies the MoldCreator base with tutorial handling: the base constructor gets the key
 * "tutorial", Create returns an empty TutorialMold, and Convert casts a mold through TutorialMold
 * to Tutorial.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class TutorialMoldCreator : MoldCreator<TutorialMold>
    {
        public TutorialMoldCreator() : base("tutorial") { }
        public override TutorialMold Create() { return new TutorialMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Tutorial)(TutorialMold)mold; }
        public override Type GetMoldClassType() { return typeof(TutorialMold); }
    }
}
