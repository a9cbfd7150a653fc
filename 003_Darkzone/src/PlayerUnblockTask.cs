/*
 * Unblocks a player. The matching entry is removed from the current player's blocked list at once,
 * then the target uid is posted to the server. Validate rejects uids that are not blocked.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

public class PlayerUnblockTask : BaseTask
{
    private readonly long targetUid;

    public PlayerUnblockTask(long targetUid)
    {
        this.targetUid = targetUid;
    }

    protected override bool OnExecute()
    {
        // Only the first entry for the target is found and removed.
        BlockedPlayer target = Player.GetCurrentPlayer().blockedPlayers.Find(bp => bp.Target == targetUid);
        Player.GetCurrentPlayer().blockedPlayers.Remove(target);
        return true;
    }

    public override bool Validate()
    {
        // The same lookup as OnExecute, so execution only runs when an entry exists.
        var target = Player.GetCurrentPlayer().blockedPlayers.Find(bp => bp.Target == targetUid);
        if (target == null)
        {
            return false;
        }

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("target_uid", targetUid);

        return new NetCommand(CommandInterface.Player + "unblock", postParams.ToString());
    }
}
