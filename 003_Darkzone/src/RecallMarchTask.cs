using UnityEngine;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

// Sends a request to recall a player or alliance march back to its home city.
public class RecallMarchTask : BaseTask
{
    /// <summary>
    /// The march whose stage and free-recall flag choose both the request and the local update.
    /// </summary>
    private readonly March march;

    public RecallMarchTask(March march)
    {
        this.march = march;
    }

    // Overriden from BaseTask.
    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || march == null)
        {
            return false;
        }

        // A march already returning has nothing to recall, and rally marches are excluded here.
        if (march.Stage == MarchStage.Returning || march.Intent == MarchIntent.Rally)
        {
            return false;
        }

        // The id is sent as march_id, so a non-positive id would produce a request the server
        // cannot match.
        if (march.Id <= 0L)
        {
            LogUtils.LogWarning("March id was less or equal to zero and should not be.");
            return false;
        }

        return march.CanRecall(false);
    }

    // Overriden from BaseTask.
    protected override NetCommand CreateNetCommand()
    {
        NetCommand command = null;

        // Free recall
        if (march.FreeRecall && march.Stage == MarchStage.Marching)
        {
            HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();
            paramBuilder.AddParam("march_id", march.Id);
            command = new NetCommand(CommandInterface.March + "recall", paramBuilder.ToString());
        }
        // No free recall, must use an item.
        else if (!march.FreeRecall && march.Stage == MarchStage.Marching)
        {
            var paramBuilder = new HttpPostParamBuilder();
            paramBuilder.AddParam("item_subtype", "march_recall");
            paramBuilder.AddParam("march_id", march.Id);
            command = new NetCommand(CommandInterface.March + "item", paramBuilder.ToString());
        }
        // Stop command is used when a player attacked, defended, or laired a city
        // as in all those cases, you can't take back your march.
        else
        {
            HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();
            paramBuilder.AddParam("march_id", march.Id);
            command = new NetCommand(CommandInterface.March + "stop", paramBuilder.ToString());
        }

        // Marked recoverable so a sync error on recall does not have to be treated as fatal.
        command.RecoverableSyncError = true;
        return command;
    }

    // Overriden from BaseTask.
    protected override bool OnExecute()
    {
        return true;
    }

    // Overriden from BaseTask.
    protected override void OnRequestReceived(NetCommandRequest request)
    {
        // This repeats the branch test from CreateNetCommand, so the local update mirrors the
        // request that was sent.
        if (march.Stage == MarchStage.Marching)
        {
            if (!march.FreeRecall)
            {
                Player player = Player.GetCurrentPlayer();
                // One recall item is taken only after the server accepted the item recall, not
                // when the task executes.
                player.Inventory.TakeItem("march_recall", 1);
            }

            march.RecallByPlayer(true);
        }
        else
        {
            // Attack, defend or lair marches are stopped instead of recalled by the player.
            march.Recall();
        }
    }
}
