/// <summary>
/// Byte-backed chat events: plain chat, chat poll and translate.
/// </summary>
public enum ChatEventType : byte
{
    Chat,
    ChatPoll,
    Translate
}
