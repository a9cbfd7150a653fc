/*
 * Sends the rally_go command for a situation room once Validate confirms three things: a current
 * player, a situation room structure at or above the go level, and at least one unit group in it.
 * OnExecute makes no local change.
 */
using UnityEngine;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientFramework.Time;
using MeltaTro.Data;

// Starts a rally countdown.
public class StartRallyTask : BaseTask
{
    private readonly Structure situationRoom;

    public StartRallyTask(Structure situationRoom)
    {
        this.situationRoom = situationRoom;
    }

    // Overriden from BaseTask.
    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        if (situationRoom == null ||
            situationRoom.StructureType != StructureType.SituationRoom)
        {
            return false;
        }

        // The go level comes from server config and defaults to 8 without one; at the default, for
        // example, a level 7 room is rejected.
        if (situationRoom.Level < RallyUtils.GetRallyGoLevel())
        {
            return false;
        }
       
        // A room with no unit groups has no troops to send.
        if (situationRoom.UnitGroups.Count == 0)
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
        // A structure still waiting for its server uid sends the placeholder tag and gets the
        // prerequisite below.
        paramBuilder.AddParam("structure_uid", uidObj.HasUniqueId() ? uidObj.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        NetCommand netCommand = new NetCommand(CommandInterface.Structure + "rally_go", paramBuilder.ToString());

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
        return true;
    }
}
