/*
 * Desktop delete panel that keeps the inherited delete panel behaviour unchanged.
 */
namespace UI.Windows.Chat_Conversation {
    public class StandaloneDeleteMessagesPanel : DeleteMessagesPanel {
    }
}
