using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using System.Collections.Generic;

/// <summary>
/// Dismisses a mission that has no expiry. The mission is removed locally and the server is told
/// its former list position.
/// </summary>
public class MissionDismissTask : BaseTask
{
    private Mission mission; //The mission to dismiss
    private int missionId; //The mission id within the player's mission list

    public MissionDismissTask(Mission mission)
    {
        this.mission = mission;
    }

    protected override bool OnExecute()
    {
        //Remove the mission from the player's mission list
        Player player = Player.GetCurrentPlayer();
        List<Mission> missions = player.GetMissions();
        // The position must be taken before RemoveAt. Validate guarantees the mission is present,
        // so IndexOf returns a real index.
        missionId = missions.IndexOf(mission);
        missions.RemoveAt(missionId);

        //Fire the mission event
        PlayerEvents.FireMissionEvent(new MissionEventArgs(mission, MissionEventArgs.MissionEventType.Dismiss));

        return true;
    }

    public override bool Validate()
    {
        //Check basic task protection
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        //Check that there is a mission to dismiss
        if (mission == null)
        {
            return false;
        }

        //Check that the player has the mission
        List<Mission> missions = player.GetMissions();
        if (!missions.Contains(mission))
        {
            return false;
        }

        //Check that this mission does not expire
        if (mission.Duration != 0)
        {
            return false;
        }

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        // missionId is only filled in by OnExecute, so this must run after it.
        postParams.AddParam("mission_id", missionId.ToString());
        
        NetCommand command = new NetCommand(CommandInterface.Mission + "dismiss", postParams.ToString());
        return command;
    }
}
