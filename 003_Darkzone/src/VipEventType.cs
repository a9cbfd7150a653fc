/// <summary>
/// Kinds of VIP change: a level gained, points changed, time changed.
/// </summary>
public enum VipEventType
{
	VipLevelUp,
	VipPointsChanged,
	VipTimeChanged
}
