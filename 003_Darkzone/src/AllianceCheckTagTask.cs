/*
 * Asks the server whether an alliance tag is already in use and reports the answer to
 * ResultsReceived subscribers. It follows the same flow as the name check but uses
 * Alliance.IsValidTag, the alliance_tag parameter, the check_tag endpoint and the AllianceTag
 * result type. Tags that fail local validation are rejected before any request is sent. A reply's
 * data.exists becomes the result, a swear-filter failure becomes a result with its third flag set,
 * and both are queued through MessageQueue.Invoke with a null sender.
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

public class AllianceCheckTagTask : BaseTask
{
    private readonly string allianceTag;

    public EventHandler ResultsReceived;

    public AllianceCheckTagTask(string allianceTag) : base()
    {
        this.allianceTag = allianceTag;
    }

    protected override bool OnExecute()
    {
        return true;
    }

    public override bool Validate()
    {
        if (!Alliance.IsValidTag(allianceTag))
            return false;

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();
        
        paramBuilder.AddParam("alliance_tag", allianceTag);
        
        return new NetCommand(CommandInterface.Alliance + "check_tag", paramBuilder.ToString());
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        base.OnRequestReceived(request);

        JsonData jsonData = request.JsonData;
        JsonData dataElement = jsonData.Get("data");
        if (dataElement != null)
        {
            JsonData exists = dataElement.Get("exists");
            // A reply without data or exists delivers nothing, so subscribers receive no answer
            // for that request.
            if (exists != null)
            {
                bool tagExists = exists.GetBoolean();
                UniqueNameCheckEventArgs argsToSend = new UniqueNameCheckEventArgs(UniqueNameCheckEventType.AllianceTag, tagExists);
                MessageQueue.Invoke(ResultsReceived, null, argsToSend);
            }
        }
    }

    protected override void OnRequestFailed(NetCommandRequest request)
    {
        base.OnRequestFailed(request);

        // Other error codes get only the base handling and produce no result event.
        if (request.Error == Error.SwearFilterFailure)
        {
            UniqueNameCheckEventArgs argsToSend = new UniqueNameCheckEventArgs(UniqueNameCheckEventType.AllianceTag, false, true);
            MessageQueue.Invoke(ResultsReceived, null, argsToSend);
        }
    }   
}
