/// <summary>
/// Seven carrier classes, from Generic at 0 through Peace at 6.
/// </summary>
public enum CarrierType
{
    Generic,
    Combat,
    Speed,
    Contest,
    Cargo,
    Build,
    Peace
}
