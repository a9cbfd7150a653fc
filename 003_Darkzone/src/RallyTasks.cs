/*
 * Holds two situation room tasks. CancelRallyTask checks that the current player has a rally in
 * progress and sends rally_cancel without changing local state. CreateRallyTask checks alliance
 * membership, the start cost, any rally already in progress, the cached rally count against the
 * player's limit, and a positive duration. It then sends the target and countdown, and locally
 * deducts the cost, drops the home shield and writes the rally fields onto the situation room.
 */
using UnityEngine;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Config;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

// Cancels a rally in the situation room.
public class CancelRallyTask : BaseTask
{
    private readonly Structure situationRoom;

    public CancelRallyTask(Structure situationRoom)
    {
        this.situationRoom = situationRoom;
    }

    // Overriden from BaseTask.
    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || situationRoom == null || situationRoom.StructureType != StructureType.SituationRoom)
        {
            return false;
        }

        // Ensure there is a rally in progress to cancel.
        if (!RallyUtils.IsRallyInProgress())
        {
            return false;
        }

        return true;
    }

    // Overriden from BaseTask.
    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();

        // Build command.
        UniqueIdObject uidObj = situationRoom.GetUidObject();
        // Sends the placeholder tag when the structure has no server uid yet; the prerequisite
        // below is attached in that case.
        paramBuilder.AddParam("structure_uid", uidObj.HasUniqueId() ? uidObj.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        NetCommand netCommand = new NetCommand(CommandInterface.Structure + "rally_cancel", paramBuilder.ToString());

        // Add unique id prerequisite if necessary.
        if (!uidObj.HasUniqueId())
        {
            netCommand.Prerequisite = new UniqueIdPrerequisite(netCommand, uidObj);
        }
        return netCommand;
    }

    // Overriden from BaseTask.
    protected override bool OnExecute()
    {
        // Cancelling changes nothing locally here.
        return true;
    }
}

public class CreateRallyTask : BaseTask
{
    private readonly int x;
    private readonly int y;
    private readonly int seconds;
    private readonly Structure situationRoom;
    private readonly string targetName;

    /// <summary>
    /// GetBriefingDurationSeconds yields -1 for an out-of-range duration or a missing server
    /// config, and Validate then rejects that value.
    /// </summary>
    public CreateRallyTask(Structure situationRoom, int x, int y, string targetName, BriefingDuration duration)
        : this(situationRoom, x, y, targetName, RallyUtils.GetBriefingDurationSeconds(duration))
    {

    }

    public CreateRallyTask(Structure situationRoom, int x, int y, string targetName, int seconds)
    {
        this.situationRoom = situationRoom;
        this.x = x;
        this.y = y;
        this.seconds = seconds;
        this.targetName = targetName;
    }
    
    // Overriden from BaseTask.
    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || !player.HasAlliance() || situationRoom == null || situationRoom.StructureType != StructureType.SituationRoom)
        {
            return false;
        }

        if (!RallyUtils.CanAffordRallyCost())
        {
            return false;
        }

        if (player.HasRallyInProgress())
        {
            return false;
        }

        // With no rally cache the count is 0, so the check passes for any positive limit. For
        // example, a limit of 3 with 3 cached rallies rejects the request.
        if (RallyUtils.GetRallyCountCached() >= RallyUtils.GetRallyLimit(player))
        {
            return false;
        }

        if (seconds <= 0)
        {
            return false;
        }

        return true;
    }

    // Overriden from BaseTask.
    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();

        // Build command.
        UniqueIdObject uidObj = situationRoom.GetUidObject();
        paramBuilder.AddParam("structure_uid", uidObj.HasUniqueId() ? uidObj.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        paramBuilder.AddParam("x", x);
        paramBuilder.AddParam("y", y);
        paramBuilder.AddParam("seconds", seconds);
        NetCommand netCommand = new NetCommand(CommandInterface.Structure + "rally", paramBuilder.ToString());
        netCommand.RecoverableSyncError = true;

        // Add unique id prerequisite if necessary.
        if (!uidObj.HasUniqueId())
        {
            netCommand.Prerequisite = new UniqueIdPrerequisite(netCommand, uidObj);
        }

        return netCommand;
    }

    protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();
        City city = player.GetHome();

        // Pay the cost for creating the rally.
        player.CurrencySet.Subtract(CurrencyType.Alliance.GetCurrencyKey(), RallyUtils.GetRallyStartCost());

        // Cancel shield.
        if (city.HasShield())
        {
            city.CancelShield();
        }

        // For example, server time 5000 and 300 seconds give a start time of 5300.
        // RallyUtils.IsRallyInProgress and the cache rebuild then treat this room as briefing
        // until 5300.
        situationRoom.RallyStartTime = TimerManager.GetServerTimeSeconds() + seconds;
        situationRoom.RallyTargetX = x;
        situationRoom.RallyTargetY = y;
        // Capacity comes from the player's stat value, truncated to int.
        situationRoom.RallyCapacity = (int)player.GetStatValue("rally_capacity");
        situationRoom.RallyDuration = seconds;
        situationRoom.RallyTargetName = targetName;

        return true;
    }
}
