/// <summary>
/// Two-state flag, where None (0) is the default and HasMomentum is 1.
/// </summary>
public enum MomentumState
{
	None,
	HasMomentum
}
