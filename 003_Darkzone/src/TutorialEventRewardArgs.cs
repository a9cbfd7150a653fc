using MeltaTro.Data;

/// <summary>
/// The reward of an objective was collected.
/// </summary>
public class TutorialEventRewardArgs : TutorialEventArgs
{
	public readonly Objective objective;

	public TutorialEventRewardArgs(Objective objective) : base(TutorialEventType.Reward)
	{
		this.objective = objective;
	}
}
