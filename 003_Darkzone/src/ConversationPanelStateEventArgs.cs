/*
 * Event payloads for conversation panel state changes, each holding the new and previous state as
 * read-only values set once in the constructor. The open-conversation variant always reports a
 * move from Search to Conversation. It adds the conversation to show and an optional message to
 * start with.
 */
using System;
using UI.Windows.Chat_Conversation;

public class ConversationPanelStateEventArgs : EventArgs {
    private ConversationPanelState state;
    private ConversationPanelState prevState;

    public ConversationPanelStateEventArgs(ConversationPanelState state, ConversationPanelState prevState) {
        this.state = state;
        this.prevState = prevState;
    }

    public ConversationPanelState State {
        get { return state; }
    }
    
    public ConversationPanelState PrevState {
        get { return prevState; }
    }
}

public class ConversationPanelOpenConversationEventArgs : ConversationPanelStateEventArgs {
    private ConversationWrapper conversationWrapper;
    private string initialMessage;

    /// <summary>
    /// Delegates with a null initial message, so InitialMessage is null unless a text is passed.
    /// </summary>
    public ConversationPanelOpenConversationEventArgs(ConversationWrapper conversationWrapper) : this(conversationWrapper, null) {}

    public ConversationPanelOpenConversationEventArgs(ConversationWrapper conversationWrapper, string initialMessage) :
        base(ConversationPanelState.Conversation, ConversationPanelState.Search) {
        this.conversationWrapper = conversationWrapper;
        this.initialMessage = initialMessage;
    }

    public ConversationWrapper ConversationWrapper {
        get { return conversationWrapper; }
    }
    
    public string InitialMessage {
        get { return initialMessage; }
    }
}
