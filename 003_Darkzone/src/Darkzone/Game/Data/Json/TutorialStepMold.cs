/*
 * Holds one tutorial step, which carries only a nested RewardMold parsed from the reward key.
 * DoClone shares that reward object with the clone, and Convert wraps the mold in a TutorialStep
 * through the explicit cast.
 */
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class TutorialStepMold : JsonGameMold
    {
        public RewardMold reward;

        public TutorialStepMold()
            : base("tutorial_step")
        {

        }

        public override JsonGameMold CloneNew()
        {
            return new TutorialStepMold();
        }

        protected override object DoClone()
        {
            var clone = new TutorialStepMold();
            // The clone refers to the same RewardMold instance.
            clone.reward = reward;

            return clone;
        }

        public override GameData Convert()
        {
            return (TutorialStep)this;
        }

        public static explicit operator TutorialStep(TutorialStepMold mold)
        {
            if (mold == null)
            {
                return null;
            }

            return new TutorialStep(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "reward":
                    reward = value.ParseBaseObject<RewardMold>(isMold);
                    break;
            }
        }
    }
}
