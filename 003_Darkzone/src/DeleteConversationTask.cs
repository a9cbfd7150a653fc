/*
 * Deletes a conversation with another player. The request names the conversation's target uid, and
 * OnExecute removes the conversation from the current player locally. Validate rejects only a null
 * conversation.
 */
using MeltaTro.Data;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;

public class DeleteConversationTask : BaseTask
{
    private Conversation conversation;

    public DeleteConversationTask(Conversation conversation)
    {
        this.conversation = conversation;
    }

    public override bool Validate()
    {
        if (conversation == null)
        {
            return false;
        }
        return true;
    }
    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder param_builder = new HttpPostParamBuilder();
        param_builder.AddParam("target_uid", conversation.Target);

        var command = new NetCommand(CommandInterface.Player + "delete_conversation", param_builder.ToString());
        return command;
    }

    protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();
        // The local removal happens in OnExecute and is not tied to the server reply.
        player.RemoveConversation(conversation);

        return true;
    }
}
