/*
 * Models a tutorial step that carries a reward. The mold constructor converts the mold's reward
 * through Reward's explicit cast, and the static cast turns a null mold into null.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class TutorialStep : GameData
    {
        public TutorialStep(string type, string subtype) : base(type, subtype){}

        public TutorialStep(TutorialStepMold mold) : this(mold.type, mold.subtype)
        {
            Reward = (Reward) mold.reward;
        }

        public Reward Reward { get; set; }

        public static explicit operator TutorialStep(TutorialStepMold mold)
        {
            return mold == null ? null : new TutorialStep(mold);
        }
    }

}
