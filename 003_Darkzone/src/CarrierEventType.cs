/// <summary>
/// Carrier events for a finished upgrade or a class change.
/// </summary>
public enum CarrierEventType
{
    UpgradeCompleted,
    ClassChanged
}
