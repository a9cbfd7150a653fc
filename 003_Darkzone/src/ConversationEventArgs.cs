/*
 * Carries a conversation and the kind of change to it. The fields are private with getter-only
 * properties, so handlers cannot replace them. ConversationMessageEventArgs extends this for
 * message events.
 */
using System;
using MeltaTro.Data;

public class ConversationEventArgs : EventArgs
{

	private ConversationEventType eventType;
	private Conversation conversation;

	public ConversationEventArgs(ConversationEventType eventType, Conversation conversation)
	{
		this.eventType = eventType;
		this.conversation = conversation;
	}
	
	public ConversationEventType EventType
	{
		get
		{
			return eventType;
		}
	}

	public Conversation Conversation
	{
		get
		{
			return conversation;
		}
	}
	
}
