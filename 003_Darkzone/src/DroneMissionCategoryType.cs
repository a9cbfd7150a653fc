/// <summary>
/// Drone mission categories: collect, rescue and salvage.
/// </summary>
public enum DroneMissionCategoryType
{
    Collect,
    Rescue,
    Salvage,
}
