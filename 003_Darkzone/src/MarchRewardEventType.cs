/// <summary>
/// Tells gathering rewards (0) apart from destruction rewards (1) when a march pays out.
/// </summary>
public enum MarchRewardEventType
{
	GatherReward,
	DestructionReward
}
