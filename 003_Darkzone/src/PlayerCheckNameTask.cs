/*
 * Asks the server whether a player name is already taken. Validate first applies the local name
 * rules. A reply that carries data.exists raises ResultsReceived with a PlayerName check result. A
 * swear-filter rejection also raises ResultsReceived, with the name marked invalid. OnExecute
 * changes nothing locally.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;
using System;

public class PlayerCheckNameTask : BaseTask
{
    private readonly string playerName;
    public EventHandler ResultsReceived;

    public PlayerCheckNameTask(string playerName)
    {
        this.playerName = playerName;
    }

    protected override bool OnExecute()
    {
        return true;
    }

    public override bool Validate()
    {
        // Names that fail Player.IsValidName are never sent.
        if (!Player.IsValidName(playerName))
        {
            return false;
        }

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("player_name", playerName);

        return new NetCommand(CommandInterface.Player + "check_name", postParams.ToString());
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        base.OnRequestReceived(request);

        JsonData json = request.JsonData;

        JsonData dataJson = json.Get("data");
        // The event is raised only when both data and data.exists are present. Otherwise the
        // caller hears nothing.
        if (dataJson != null)
        {
            JsonData existsJson = dataJson.Get("exists");
            if (existsJson != null)
            {
                bool exists = existsJson.GetBoolean();

                UniqueNameCheckEventArgs eventArgs = new UniqueNameCheckEventArgs(UniqueNameCheckEventType.PlayerName, exists);
                // The handler is invoked through MessageQueue with a null sender. The event args
                // carry the answer.
                MessageQueue.Invoke(ResultsReceived, null, eventArgs);
            }
        }
    }

    protected override void OnRequestFailed(NetCommandRequest request)
    {
        base.OnRequestFailed(request);
        // A name the server's filter rejects is reported as not existing and flagged invalid. Other errors
        // raise no event.
        if (request.Error == Error.SwearFilterFailure)
        {
            UniqueNameCheckEventArgs eventArgs = new UniqueNameCheckEventArgs(UniqueNameCheckEventType.PlayerName, false, true);
            MessageQueue.Invoke(ResultsReceived, null, eventArgs);
        }
    }
}
