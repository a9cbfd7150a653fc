/*
 * Tracks progress through an ordered list of tutorial steps, with Step as the index of the current
 * step. Step starts from the mold value, and AdvanceStep moves it forward, granting the reward of
 * the step it lands on to the current player.
 */
namespace Darkzone.Game.Data
{
    using Darkzone.Game.Data.Json;
    using BelsaNex.ClientUnity.Data;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class Tutorial : GameData
    {
        public List<TutorialStep> steps;

        public Tutorial(string type, string subtype) : base(type, subtype)
        {
            this.steps = new List<TutorialStep>();
        }

        public Tutorial(TutorialMold mold) : this(mold.type, mold.subtype)
        {
            this.Step = mold.step;
            GameData.CopyArrayToList<TutorialStepMold, TutorialStep>(mold.steps, this.steps);
        }

        /// <summary>
        /// The reward granted belongs to the step just entered, not the one left. Step still
        /// increments past the end, and GetCurrentStep then warns and returns null, so no reward is
        /// granted.
        /// </summary>
        public void AdvanceStep()
        {
            this.Step++;
            TutorialStep currentStep = this.GetCurrentStep();
            if ((currentStep != null) && (currentStep.Reward != null))
            {
                Player.GetCurrentPlayer().Controller.GrantReward(currentStep.Reward, RewardSource.Unknown, 1L);
            }
        }

        /// <summary>
        /// Any Step outside 0 to Count-1 logs a warning and gives null.
        /// </summary>
        public TutorialStep GetCurrentStep()
        {
            if ((this.Step < 0) || (this.Step >= this.steps.Count))
            {
                LogUtils.LogWarning(string.Concat(new object[] { "Step went beyond the steps allowed: ", this.subtype, " step: ", this.Step, " length: ", this.steps.Count }));
                return null;
            }
            return this.steps[this.Step];
        }

        public int GetStepsCount() => 
            this.steps.Count;

        /// <summary>
        /// The tutorial counts as complete on reaching the last index. For example, with 3 steps it
        /// is complete at Step 2. With no steps, Count-1 is -1, so any Step of -1 or more counts as
        /// complete.
        /// </summary>
        public bool IsComplete() => 
            (this.Step >= (this.steps.Count - 1));

        public int GetStepIndex() => 
            this.Step;

        public int Step { get; set; }
    }
}
