/// <summary>
/// Byte-backed city buff changes: add 0, add duration 1 and remove 2.
/// </summary>
public enum CityBuffEventType : byte
{
    Add,
    AddDuration,
    Remove,
}
