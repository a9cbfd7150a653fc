/*
 * Pairs a Conversation with a public, mutable flag saying whether it is new.
 */
using MeltaTro.Data;

namespace UI.Windows.Chat_Conversation {
    public class ConversationWrapper {

        public Conversation conversation;
        public bool isNewConversation;

        /// <summary>
        /// Chains to the two-argument constructor, so conversations wrapped this way are marked not
        /// new.
        /// </summary>
        public ConversationWrapper(Conversation conversation) : this(conversation, false) { }
        
        public ConversationWrapper(Conversation conversation, bool isNewConversation) {
            this.conversation = conversation;
            this.isNewConversation = isNewConversation;
        }
    
    }
}
