/*
 * The four states a conversation panel can be in, stored as a byte.
 */
namespace UI.Windows.Chat_Conversation
{
    public enum ConversationPanelState : byte
    {
        ConversationList,
        Search,
        Conversation,
        Manage
    }
}
