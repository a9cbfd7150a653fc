/// <summary>
/// Byte-backed buff changes: Add is 0, AddDuration 1 and Remove 2.
/// </summary>
public enum BuffEventType : byte
{
    Add,
    AddDuration,
    Remove,
}
