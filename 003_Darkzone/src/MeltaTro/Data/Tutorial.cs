/*
 * Tracks progress through an ordered list of tutorial steps, with Step as the current index.
 * AdvanceStep moves the index forward and, when the new step exists and carries a reward, grants
 * that reward to the current player. Out-of-range indexes log a warning and yield no step.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public class Tutorial : GameData
	{
		public List<TutorialStep> steps;

		public Tutorial( string type, string subtype ) : base(type, subtype)
		{
			steps = new List<TutorialStep>();
		}
		public Tutorial( TutorialMold mold ) : this(mold.type, mold.subtype)
		{
			Step = mold.step;

			CopyArrayToList<TutorialStepMold, TutorialStep>( mold.steps, steps );
		}

		public int Step
		{
			get;
			set;
		}
		
		#region Cast

		public static explicit operator Tutorial( TutorialMold mold )
		{
			if(mold == null)
			{
				return null;
			}

			return new Tutorial(mold);
		}
		#endregion // Cast

		public void AdvanceStep()
		{
			Step++;
			var data = GetCurrentStep();
			if(data != null && data.Reward != null)
			{
				Player.GetCurrentPlayer().Controller.GrantReward(data.Reward, RewardSource.Unknown, 1);
			} 
		}

		public TutorialStep GetCurrentStep()
		{
			if(Step < 0 || Step >= steps.Count)
			{
				LogUtils.LogWarning( "Step went beyond the steps allowed: " + subtype + " step: " + Step + " length: " + steps.Count );
				return null;
			}
			return steps[Step];
		}

		public int GetStepsCount()
		{
			return steps.Count;
		}

		public bool IsComplete()
		{
			// With 4 steps this is true once Step reaches 3, the index of the last step.
			return Step >= steps.Count - 1;
		}

		public int GetStepIndex()
		{
			return Step;
		}
	}
}
