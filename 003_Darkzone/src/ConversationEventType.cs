/// <summary>
/// Byte-backed conversation events: new, delete, message and read.
/// </summary>
public enum ConversationEventType : byte {
    New,
    Delete,
    Message,
    Read
}
