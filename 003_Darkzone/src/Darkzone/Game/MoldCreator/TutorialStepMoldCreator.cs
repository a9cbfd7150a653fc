/*
 * Handles tutorial steps: the base constructor gets the key "tutorial_step", Create returns an
 * empty TutorialStepMold, and Convert casts a mold through TutorialStepMold to TutorialStep as
 * game data.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class TutorialStepMoldCreator : MoldCreator<TutorialStepMold>
    {
        public TutorialStepMoldCreator() : base("tutorial_step") { }
        public override TutorialStepMold Create() { return new TutorialStepMold(); }
        public override GameData Convert(JsonGameMold mold) { return (TutorialStep)(TutorialStepMold)mold; }
        public override Type GetMoldClassType() { return typeof(TutorialStepMold); }
    }
}
