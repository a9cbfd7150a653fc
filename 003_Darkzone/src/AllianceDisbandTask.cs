/*
 * Disbands the current player's alliance and, on reply, clears the player's own alliance
 * membership fields. The class is marked obsolete. Validate requires the player to hold the
 * "disband" permission, and the request carries no parameters. The reply handler resets the
 * alliance uid, rank and join time, or logs an error if the player has no alliance.
 */
using System;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

[Obsolete("This interface option is not available atm")]
public class AllianceDisbandTask : BaseTask
{
    public AllianceDisbandTask() : base()
    {
    }

    protected override bool OnExecute()
    {
        return true;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();

        if (player == null || !Alliance.CheckPermission(player, "disband"))
            return false;

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        return new NetCommand(CommandInterface.Alliance + "disband");
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        Player player = Player.GetCurrentPlayer();

        if (player == null || !player.HasAlliance())
        {
            LogUtils.LogError("Unable to disband alliance.");
            return;
        }

        // Only the player's own fields are cleared here; the session alliance cache is not
        // touched.
        player.allianceUID.Reset();
        player.AllianceRank = null;
        player.AllianceJoinTime = 0;
    }
}
