/*
 * Marks a conversation as read. Validate requires a conversation with unread messages, the command
 * posts the conversation's Target as target_uid, and OnExecute updates local state.
 */
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;

public class MarkConversationReadTask : BaseTask
{
    Conversation conversation;
    public MarkConversationReadTask(Conversation conversation)
    {
        this.conversation = conversation;
    }

    public override bool Validate()
    {
        if (conversation == null)
        {
            return false;
        }

        if (!conversation.HasUnreadMessages())
        {
            return false;
        }
        
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        var postData = new HttpPostParamBuilder();
        postData.AddParam("target_uid", conversation.Target);

        var command = new NetCommand(CommandInterface.Player + "mark_conversation_read", postData.ToString());
        return command;
    }

    protected override bool OnExecute()
    {
        // The Read event is fired before MarkRead is called, so it goes out while the conversation
        // still has its unread state.
        PlayerEvents.FireConversationEvent(new ConversationEventArgs(ConversationEventType.Read, conversation));
        conversation.MarkRead();
        return true;
    }
}
