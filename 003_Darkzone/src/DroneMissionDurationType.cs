/// <summary>
/// Five mission lengths whose numeric values run 0 to 4 rather than matching their hours.
/// </summary>
public enum DroneMissionDurationType
{
    Hours_8,
    Hours_16,
    Hours_24,
    Hours_48,
    Hours_72,
}
