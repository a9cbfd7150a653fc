/// <summary>
/// Drone timer kinds: cooldown 0 and mission 1.
/// </summary>
public enum DroneTimerType
{
    Cooldown,
    Mission,
}
