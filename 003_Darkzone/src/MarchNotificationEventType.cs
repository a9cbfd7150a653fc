/// <summary>
/// Kinds of march notification; Default is the zero value, followed by two reward kinds.
/// </summary>
public enum MarchNotificationEventType
{
    Default,
    GatherReward,
    DestructionReward
}
