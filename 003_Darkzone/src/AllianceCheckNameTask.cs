/*
 * Asks the server whether an alliance name is already taken and passes the answer to whoever
 * subscribed to ResultsReceived. Validate first applies the local rules in Alliance.IsValidName,
 * so malformed names never reach the server. A successful reply yields an AllianceName check
 * result carrying data.exists. A swear-filter error yields a result with its third flag set. Both
 * kinds of result are delivered through MessageQueue.Invoke with a null sender.
 */
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;
using System;

public class AllianceCheckNameTask : BaseTask
{
    private readonly string allianceName;

    public EventHandler ResultsReceived;

    public AllianceCheckNameTask(string allianceName) : base()
    {
        this.allianceName = allianceName;
    }

    protected override bool OnExecute()
    {
        return true;
    }

    public override bool Validate()
    {
        if (!Alliance.IsValidName(allianceName))
            return false;

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();
        
        paramBuilder.AddParam("alliance_name", allianceName);
        
        return new NetCommand(CommandInterface.Alliance + "check_name", paramBuilder.ToString());
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        base.OnRequestReceived(request);

        JsonData jsonData = request.JsonData;
        JsonData dataElement = jsonData.Get("data");
        if (dataElement != null)
        {
            JsonData exists = dataElement.Get("exists");
            // If the reply lacks data or exists, no result is delivered for this request.
            if (exists != null)
            {
                bool nameExists = exists.GetBoolean();
                UniqueNameCheckEventArgs argsToSend = new UniqueNameCheckEventArgs(UniqueNameCheckEventType.AllianceName, nameExists);
                MessageQueue.Invoke(ResultsReceived, null, argsToSend);
            }
        }
    }

    protected override void OnRequestFailed(NetCommandRequest request)
    {
        base.OnRequestFailed(request);

        // Only the swear-filter error is reported to subscribers, as exists false with the third
        // flag set. Any other failure raises no result.
        if (request.Error == Error.SwearFilterFailure)
        {
            UniqueNameCheckEventArgs argsToSend = new UniqueNameCheckEventArgs(UniqueNameCheckEventType.AllianceName, false, true);
            MessageQueue.Invoke(ResultsReceived, null, argsToSend);
        }
    }
}
