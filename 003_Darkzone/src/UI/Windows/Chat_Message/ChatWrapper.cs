/*
 * Pairs a chat entry with a flag choosing whether its original text is displayed.
 */
using MeltaTro.Data;

namespace UI.Windows.Chat_Message {
    public class ChatWrapper {
        public Chat chat;
        public bool displayOriginal;

        public ChatWrapper(Chat chat, bool displayOriginal) {
            this.chat = chat;
            this.displayOriginal = displayOriginal;
        }
    }
}
