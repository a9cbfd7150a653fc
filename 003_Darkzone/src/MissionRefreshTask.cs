/*
 * Reloads only the missions field of the player from the server and replaces the local mission
 * list with the result. No local state changes before the reply. Validation needs only a current
 * player.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;
using System.Collections.Generic;

public class MissionRefreshTask : BaseTask
{
    public MissionRefreshTask()
    {
    }

    public override bool Validate()
    {
        //Check basic task protection
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        // Asking for a single field keeps the load response limited to missions.
        postParams.AddParam("fields[]", "missions");

        return new NetCommand(CommandInterface.Player + "load", postParams.ToString());
    }

    protected override bool OnExecute()
    {
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        base.OnRequestReceived(request);

        JsonData jsonData = request.JsonData;

        JsonPath missionPath = new JsonPath("data", "result", "missions");
        JsonData missionsData = missionPath.Get(jsonData);
        // The player's missions stay as they were if data.result.missions is absent or is not an
        // array.
        if (missionsData != null && missionsData.IsArray)
        {
            // Each entry is parsed into a MissionMold through the mold manager. A null result also
            // leaves the list untouched.
            MissionMold[] data = missionsData.ParseBaseObjectArray<MissionMold>(MoldManager.Get());
            if (data != null)
            {
                List<Mission> missions = new List<Mission>(data.Length);
                for (int i = 0; i < data.Length; ++i)
                {
                    missions.Add((Mission)data[i]);
                }

                Player player = Player.GetCurrentPlayer();
                // The list is replaced as a whole, not merged.
                player.SetMissions(missions);
            }
        }
    }
}
