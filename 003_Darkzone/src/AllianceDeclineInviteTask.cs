/*
 * Declines a pending alliance invitation for the current player. Validate requires an alliance
 * with a unique id and an invitation from it to the player. OnExecute removes that invitation
 * locally, and the request sends only the alliance uid to the decline endpoint. The class adds no
 * reply handling of its own.
 */
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

public class AllianceDeclineInviteTask : BaseTask
{
    private readonly Alliance alliance;

    public AllianceDeclineInviteTask(Alliance alliance) : base()
    {
        this.alliance = alliance;
    }

    protected override bool OnExecute()
    {
        alliance.RemoveInvite(Player.GetCurrentPlayer());

        return true;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();

        if (player == null || alliance == null || !alliance.GetUniqueIdObject().HasUniqueId())
            return false;

        if (!alliance.HasInvite(player))
            return false;

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();
        UniqueIdObject uniqueIdObject = alliance.GetUniqueIdObject();
        paramBuilder.AddParam("alliance_uid", uniqueIdObject.GetUniqueId());

        return new NetCommand(CommandInterface.Alliance + "decline", paramBuilder.ToString());
    }
}
