/*
 * Holds a tutorial's current step number and its array of TutorialStepMold entries, which
 * OnParseKey reads from the step and steps keys. DoClone copies the int and shares the array, and
 * Convert wraps the mold in a Tutorial through the explicit cast.
 */
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class TutorialMold : JsonGameMold
    {
        /// <summary>
        /// step is read independently of steps, and nothing here checks it against steps.Length.
        /// </summary>
        public int step;
        public TutorialStepMold[] steps;

        public TutorialMold()
            : base("tutorial")
        {

        }

        public override JsonGameMold CloneNew()
        {
            return new TutorialMold();
        }

        protected override object DoClone()
        {
            var clone = new TutorialMold();
            clone.step = step;
            clone.steps = steps;

            return clone;
        }

        public override GameData Convert()
        {
            return (Tutorial)this;
        }

        public static explicit operator Tutorial(TutorialMold mold)
        {
            if (mold == null)
            {
                return null;
            }

            return new Tutorial(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "step":
                    step = (int)value;
                    break;
                case "steps":
                    steps = value.ParseBaseObjectArray<TutorialStepMold>(steps, isMold);
                    break;
            }
        }
    }
}
