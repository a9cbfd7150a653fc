/*
 * Declines an invitation from the alliance with the given id. Validate allows this only when the
 * player has no alliance. Nothing changes locally, and CreateNetCommand posts the alliance id to
 * the "decline" command.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

public class AllianceInviteDeclineTask : BaseTask {

    private long allianceUid;

    public AllianceInviteDeclineTask(long allianceUid) {
        this.allianceUid = allianceUid;
    }

    protected override bool OnExecute() {
        return true;
    }

    public override bool Validate() {
        Player player = Player.GetCurrentPlayer();
        if (player == null) { return false; }
        if (player.HasAlliance()) { return false; }
        return true;
    }

    protected override NetCommand CreateNetCommand() {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        builder.AddParam("alliance_uid", allianceUid);
        return new NetCommand(CommandInterface.Alliance + GetMethodName(), builder.ToString());
    }

    /// <summary>
    /// Supplies the command suffix appended to the alliance interface path.
    /// </summary>
    private string GetMethodName() {
        return "decline";
    }
}
