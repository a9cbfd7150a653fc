/*
 * Abstract base for ranking-list tasks. It supplies the shared command name and requires a current
 * player whose realm reference has a unique id. It does no local work before the request.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

public abstract class BaseFetchRankingsTask : BaseTask
{
    protected const string taskCommand = "toplist";

    public BaseFetchRankingsTask()
    {
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        // Either missing condition makes the task invalid, so no request is built.
        if (player == null || !player.realmUID.HasUniqueId())
        {
            return false;
        }
        return true;
    }

    protected override bool OnExecute()
    {
        return true;
    }

    protected override void OnRequestFailed(NetCommandRequest request)
    {
        base.OnRequestFailed(request);
    }
}
