/*
 * Event payload pairing a conversation panel event type with the conversation it concerns. Both
 * are set once in the constructor and exposed read-only.
 */
using System;
using MeltaTro.Data;

namespace UI.Windows.Chat_Event {
    public class ConversationPanelEvent : EventArgs {
        private ConversationPanelEventType eventType;
        private Conversation conversation;

        public ConversationPanelEvent(ConversationPanelEventType eventType, Conversation conversation) {
            this.eventType = eventType;
            this.conversation = conversation;
        }

        public ConversationPanelEventType EventType {
            get { return eventType; }
        }

        public Conversation Conversation {
            get { return conversation; }
        }
    }
}
