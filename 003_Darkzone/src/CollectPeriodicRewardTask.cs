/*
 * Collects the player's periodic reward from the server and reports it through PeriodRewardEvent.
 * The response supplies the index of the earned reward and the next period's time and type.
 * OnExecute does nothing locally, so every state change happens in OnRequestReceived.
 */
using System;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using LitJson;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Net.Common;

public class CollectPeriodicRewardTask : BaseTask
{
    public CollectPeriodicRewardTask()
    {
    }

    public event EventHandler PeriodRewardEvent;

    protected override bool OnExecute()
    {
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        var command = new NetCommand(CommandInterface.Player + "collect_period");
        return command;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if ( player == null )
        {
            return false;
        }

        if ( !player.CanCollectPeriodReward() )
        {
            return false;
        }

        return true;
    }

    protected override void OnRequestReceived( NetCommandRequest request )
    {
        var player = Player.GetCurrentPlayer();
        if ( player == null )
        {
            return;
        }

        var jsonDataFull = request.JsonData;
        var jsonData = jsonDataFull.Get( "data" );

        int result = jsonData.Get( "result" ).GetInt();

        var nextPeriodTime = jsonData.Get( "next_period_ts" ).GetInt();

        var nextPeriodType = jsonData.Get( "next_period_type" ).GetInt();

        // The reward list and the counter are chosen by the old NextPeriodType (1 selects the epic
        // list) before it is overwritten with the response value.
        var rewards = ( player.NextPeriodType == 1 ? player.GetEpicPeriodRewards() : player.GetPeriodRewards() );
        if ( rewards == null )
        {
            return;
        }

        // The index is clamped into the list: -2 becomes 0, and 5 with three rewards becomes 2
        // after a warning.
        if ( result < 0 )
        {
            result = 0;
        }
        else if ( result >= rewards.Count )
        {
            LogUtils.LogWarning( "Reward index was out of bounds: " + result );
            result = rewards.Count - 1;
        }

        Reward reward = rewards[result];

        Counter counter = player.GetCounter( player.NextPeriodType == 1 ? Counter.EpicPeriodAwards : Counter.RegularPeriodRewards );
        ++counter;

        player.NextPeriodTime = nextPeriodTime;
        player.NextPeriodType = nextPeriodType;

        // The epic flag comes from membership in the epic list, not from the period type, and the
        // event is delivered through MessageQueue.Invoke.
        bool epic = player.GetEpicPeriodRewards().Contains( reward );
        PeriodRewardEventArgs args = new PeriodRewardEventArgs( epic, reward );
        MessageQueue.Invoke( PeriodRewardEvent, args );
    }
}
