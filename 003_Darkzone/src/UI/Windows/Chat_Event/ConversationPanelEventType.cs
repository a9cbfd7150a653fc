
/*
 * Kinds of conversation panel event; SelectConversation is the only one.
 */
namespace UI.Windows.Chat_Event
{
    public enum ConversationPanelEventType
    {
        SelectConversation
    }
}
