using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using System.Collections.Generic;

/// <summary>
/// Collects a mission's reward, removes the mission from the player's list, and reports the removal
/// to the server by the mission's list position.
/// </summary>
public class MissionCollectTask : BaseTask
{
    private Mission mission; //The mission to collect
    private int missionId; //The mission id within the player's mission list

    public MissionCollectTask(Mission mission)
    {
        this.mission = mission;
    }

    protected override bool OnExecute()
    {
        //Collect the reward
        if (!mission.Collect())
        {
            return false;
        }

        //Remove the mission from the player's mission list
        Player player = Player.GetCurrentPlayer();
        List<Mission> missions = player.GetMissions();
        // The index is captured before removal because the server identifies the mission by its
        // position. Validate has already confirmed the mission is in the list, so the index is
        // never -1 here.
        missionId = missions.IndexOf(mission);
        missions.RemoveAt(missionId);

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

        //Check that there is a mission to collect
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

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        // missionId is only set in OnExecute, so this command must be built after OnExecute has
        // run.
        postParams.AddParam("mission_id", missionId);

        return new NetCommand(CommandInterface.Mission + "collect", postParams.ToString());
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        Player player = Player.GetCurrentPlayer();
        if (player != null)
        {
            // The mission object is still held after removal, so its rarity can key the counter,
            // e.g. "missions_<subtype>_collected".
            player.AdjustCounter("missions_" + mission.Rarity.Subtype + "_collected", 1);
        }
    }
}
