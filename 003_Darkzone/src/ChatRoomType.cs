/// <summary>
/// Byte-backed chat rooms: realm 0, alliance 1 and message 2.
/// </summary>
public enum ChatRoomType : byte
{
    Realm,
    Alliance,
    Message,
}
