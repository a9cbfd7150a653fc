/*
 * Blocks another player. A BlockedPlayer entry stamped with the server time is added to the
 * current player's list at once, then the target uid is posted. Validate rejects a uid that is
 * already blocked, so the list holds no duplicates.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class PlayerBlockTask : BaseTask
{
    private readonly long targetUid;
    private readonly string name;
    private readonly int icon;

    public PlayerBlockTask(long targetUid, string name, int icon)
    {
        this.targetUid = targetUid;
        this.name = name;
        this.icon = icon;
    }

    protected override bool OnExecute()
    {
        BlockedPlayerMold block = new BlockedPlayerMold();
        block.target = targetUid;
        // The block time comes from the server clock, not the device clock.
        block.blocked_ts = TimerManager.GetServerTimeSeconds();

        // The name and icon are kept only locally for display and are not sent to the server.
        block._target_name = name;
        block._target_icon = icon;

        Player.GetCurrentPlayer().blockedPlayers.Add((BlockedPlayer)block);

        return true;
    }

    public override bool Validate()
    {
        // Any existing entry with this target makes the task invalid.
        var current = Player.GetCurrentPlayer().blockedPlayers.Find(bp => bp.Target == targetUid);
        if (current != null)
        {
            return false;
        }

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("target_uid", targetUid);

        return new NetCommand(CommandInterface.Player + "block", postParams.ToString());
    }
}
