/// <summary>
/// Drone events are valued 0 to 3, with None pinned at -1 outside that range.
/// </summary>
public enum DroneEventType
{
    Dispatched,
    Returned,
    Collected,
    Available,
    None = -1,
}
