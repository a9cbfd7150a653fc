/*
 * Turns a TutorialStepMold into game data by casting its reward mold to Reward; steps built from
 * only a type and subtype have no reward.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Json;
using BelsaNex.ClientUnity.Json;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class TutorialStep : GameData {

        public TutorialStep(string type, string subtype) : base(type, subtype){}

        public TutorialStep(TutorialStepMold mold) : this(mold.type, mold.subtype)
        {
            Reward = (Reward)mold.reward;
        }

        public Reward Reward { get; set; }

    }
}
