using System.Collections.Generic;
using UnityEngine;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;

// Retrieves a list of all the rallies in an alliance through the
// alliance/rallies command.
public class AllianceRalliesTask : BaseTask
{
    /// <summary>
    /// The list is null when the response has no valid results object.
    /// </summary>
    public delegate void AllianceRalliesEvent(List<Player> players);

    public event AllianceRalliesEvent OnRalliesReceived;

    public AllianceRalliesTask()
    {
    }

    // Overriden from BaseTask.
    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || !player.HasAlliance())
        {
            return false;
        }

        return true;
    }

    // Overriden from BaseTask.
    protected override NetCommand CreateNetCommand()
    {
        return new NetCommand(CommandInterface.Alliance + "rallies");
    }

    // Overriden from BaseTask.
    protected override bool OnExecute()
    {
        return true;
    }

    // Overriden from BaseTask.
    protected override void OnRequestReceived(NetCommandRequest request)
    {
        // Expects the response shape data.results.players.
        JsonData jsonData = request.JsonData.Get("data").Get("results");
        if (jsonData == null || !jsonData.IsObject)
        {
            LogUtils.LogError("Invalid rallies results received.");
            if (OnRalliesReceived != null)
            {
                // Listeners still get a callback with null so they can stop waiting.
                OnRalliesReceived(null);
            }

            return;
        }

        // Send resulting list of rallies in OnRalliesReceived callback.
        List<Player> players = this.GetList<Player, PlayerMold>(jsonData.Get("players"));
        if (OnRalliesReceived != null)
        {
            OnRalliesReceived(players);
        }
    }
}
