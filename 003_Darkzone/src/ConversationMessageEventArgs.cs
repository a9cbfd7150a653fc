/*
 * Specialises the conversation event for a single message by fixing the base kind to Message and
 * adding the message.
 */
using MeltaTro.Data;

public class ConversationMessageEventArgs : ConversationEventArgs
{
	
	private Message message;
	
	public ConversationMessageEventArgs(Message message, Conversation conversation) : base(ConversationEventType.Message, conversation)
	{
		this.message = message;
	}

	public Message Message
	{
		get
		{
			return message;
		}
	}
	
}
