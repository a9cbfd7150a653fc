/*
 * Grants the player's daily bonus reward locally and sends the collect_daily_bonus command.
 * Validate requires a player with a controller whose CanCollectBonusReward is true. OnExecute
 * looks up the reward mold named by BonusDailyReward, grants it and stamps LastBonusDailyTime with
 * server time.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientFramework.Net.Common;

public class CollectDailyBonusRewardTask : BaseTask
{
	public CollectDailyBonusRewardTask()
	{
	}

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if ( player == null ||
            player.Controller == null ||
            player.CanCollectBonusReward() == false )
        {
            return false;
        }
        return true;
    }

	protected override NetCommand CreateNetCommand()
	{
		var command = new NetCommand(CommandInterface.Player + "collect_daily_bonus");
		return command;
	}

	protected override bool OnExecute()
	{
        return CollectBonusReward();
	}

    private bool CollectBonusReward()
    {
        Player player = Player.GetCurrentPlayer();
        // If no mold matches, the error is logged and OnExecute returns false without granting
        // anything or updating LastBonusDailyTime.
        var rewardMold = MoldManager.Get().GetMold<RewardMold>( player.BonusDailyReward );
        if ( rewardMold == null )
        {
            LogUtils.LogError( "Reward mold: " + player.BonusDailyReward + " could not be found!" );
            return false;
        }

        Reward reward = (Reward)rewardMold;
        player.Controller.GrantReward( reward, RewardSource.BonusDailyReward, 1 );

        player.LastBonusDailyTime = TimerManager.GetServerTimeSeconds();

        return true;
    }
}
